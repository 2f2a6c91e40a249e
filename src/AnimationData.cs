/// <summary>
/// An empty serialisable record of animation data, kept in lists.
/// </summary>
[System.Serializable]
public class AnimationData
{
}
