using UnityEngine;

/// <summary>
/// Page type with no behaviour of its own beyond TalbeTo.
/// </summary>
public class Connecting_Page : TalbeTo
{
}
