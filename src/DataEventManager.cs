/// <summary>
/// Process-wide singleton that passes a data event type and optional arguments to every handler on
/// the static OnDataEventSetted delegate; with no handler attached, SetDataEvent does nothing.
/// </summary>
public class DataEventManager
{
	private static readonly DataEventManager instance = new DataEventManager();

	public static DataEventManager Instance
	{
		get { return instance; }
	}

	private DataEventManager() { }

	public delegate void DataEventDelegate(DataEventType dataEventType, DataEventArgs eventArgs = null);
	
	public static DataEventDelegate OnDataEventSetted;

	public void SetDataEvent(DataEventType dataEventType, DataEventArgs eventArgs = null)
	{
		if(OnDataEventSetted != null)
		{
			OnDataEventSetted(dataEventType, eventArgs);
		}
	}
}
