/*
 * Declares a page type that adds nothing to its TalbeTo base class.
 */
using UnityEngine;

public class ServerSelect_Page : TalbeTo
{

}
