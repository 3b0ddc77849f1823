/// <summary>
/// A field's stages, in the order a field is worked from harvest to spraying.
/// </summary>
public enum CropStatus
{
    Riped,
    Cultivated,
    Plained,
    Plowed,
    SowedSeeds,
    Waterd,
    Pesticide_Sprayed
}
