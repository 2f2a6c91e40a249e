/// <summary>
/// An empty serialisable set of background settings for a level.
/// </summary>
[System.Serializable]
public class BackgroundSettings
{
}
