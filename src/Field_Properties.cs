using UnityEngine;

/// <summary>
/// One look of a field tile: the prop shown on it and the material of its ground.
/// </summary>
[System.Serializable]
public class Land_Property
{
    public GameObject _object;
    public Material _material;
}

/// <summary>
/// The looks of a field, one for each CropStatus.
/// </summary>
[System.Serializable]
public class Field_Properties
{
    public Land_Property ripedLand;
    public Land_Property cultivatedLand;
    public Land_Property clearedLand;
    public Land_Property plowedLand;
    public Land_Property seededLand;
    public Land_Property wateredLand;
    public Land_Property sprayedLand;
}
