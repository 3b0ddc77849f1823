/// <summary>
/// Implements start at Plaining_Machine (2): Level_Manager.playerTools is indexed by value - 2.
/// </summary>
public enum MachineType
{
    Harvestor_Corn,
    Harvestor_Wheat,
    Plaining_Machine,
    Plowing_Machine,
    Seeding_Machine,
    Spraying_Machine,
    Watering_Machine,
    Trolly,
    Tractor
}
