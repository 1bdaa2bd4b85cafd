using System;

/// <summary>
/// The master server's reply as SocketDeneme reads it: {"result":{"servers":[...]}}.
/// </summary>
[Serializable]
public class MapData
{
    public MapResult result;

    [Serializable]
    public class MapResult
    {
        public string[] servers;
    }
}
