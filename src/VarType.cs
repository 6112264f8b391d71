using UnityEngine;

/// <summary>
/// Base of the value assets IntVar, FloatVar and StringVar.
/// </summary>
public class VarType<T> : ScriptableObject
{
}
