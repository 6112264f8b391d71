/*
 * Lets the editor create a string-valued VarType asset from the Data/StringVar menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StringVar", menuName = "Data/StringVar")]
public class StringVar : VarType<string>
{
}
