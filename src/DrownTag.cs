/*
 * Empty marker component that carries no data or behavior of its own.
 */
using UnityEngine;

public class DrownTag : MonoBehaviour
{

}
