/// <summary>
/// Ref parameters let each handler change the caller's index and height directly.
/// </summary>
public delegate void OnListLoad(ref int index, ref float height);
