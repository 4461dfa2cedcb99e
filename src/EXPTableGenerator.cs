/*
 * Exposes two float settings and a multiline equation text in the Inspector; it has no logic of
 * its own.
 */
using UnityEngine;

public class EXPTableGenerator : MonoBehaviour
{
    [Header("EXP Variables")]
    public float BaseConstant = 8f;
    public float ConstantDivider = 4f;
    [Multiline(10)] public string Equation = string.Empty;
}
