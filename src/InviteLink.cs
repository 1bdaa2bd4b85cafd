using UnityEngine;

public class InviteLink : MonoBehaviour {

	/// <summary>
	/// A URL without "room=" makes IndexOf return -1 and Substring throw.
	/// </summary>
	public void ScRoomURLOpened(string url)
    {
        // url ends with a query like ?room=123456
        string parsedUrl = url.Substring(url.IndexOf("room=", System.StringComparison.OrdinalIgnoreCase)).Split(new char[] { '=', '?' })[1];
        DataBuffer.Instance.EnqueueRoomName(parsedUrl);
    }
}
