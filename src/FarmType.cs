/// <summary>
/// The two crops; Level builds each field's look names from these names.
/// </summary>
public enum FarmType
{
    Wheat,
    Corn
}
