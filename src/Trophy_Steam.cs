/*
 * An empty Unity component that defines no fields, methods or behaviour.
 */
using UnityEngine;

public class Trophy_Steam : MonoBehaviour
{
}
