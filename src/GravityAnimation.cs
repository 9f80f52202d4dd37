using System;

/// <summary>
/// One gravity animation entry of ParamsModify, set up in the scene.
/// </summary>
[Serializable]
public class GravityAnimation
{
}
