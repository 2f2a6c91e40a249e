/*
 * Holds a level's animation data list, shared with the generator's.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationHandler : MonoBehaviour
{
    public List<AnimationData> dataList;
}
