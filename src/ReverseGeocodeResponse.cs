/*
 * Unity component holding an untyped results array and a status string.
 */
using UnityEngine;

public class ReverseGeocodeResponse : MonoBehaviour {
    public object[] results;
    public string status;
}
