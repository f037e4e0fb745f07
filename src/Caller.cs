using UnityEngine;

/// <summary>
/// A download in flight; downloadWWW is its request.
/// </summary>
public class Caller
{
	public WWW downloadWWW;
}
