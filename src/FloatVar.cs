/*
 * Adds a float VarType that can be created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FloatVar", menuName = "Data/FloatVar")]
public class FloatVar : VarType<float>
{
}
