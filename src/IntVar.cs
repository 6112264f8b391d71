/*
 * Lets the editor create an int-valued VarType asset from the Data/IntVar menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IntVar", menuName = "Data/IntVar")]
public class IntVar : VarType<int>
{
}
