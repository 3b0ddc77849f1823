// The host's part, which the engine does in the game: lays one level's objects out as its scene would,
// wiring fields as the inspector would, and gives the player's input between frames.
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Build lays out a fresh scene; Press, Hitch, ToggleReady and Work then play it as input. Each of
/// them advances the engine by one or two frames of Frame seconds, so anything read after a call
/// has already been through that frame's Update and LateUpdate.
/// </summary>
public class Level
{
    /// <summary>
    /// This is one frame's step in seconds, and also RunFrame's default. Run adds it up in float,
    /// so Run(1.5f) runs about 45 frames; the exact count depends on rounding.
    /// </summary>
    public const float Frame = 1f / 30;

    public vHUDController hud;
    public Level_Manager levelManager;
    /// <summary>
    /// Detached implements, indexed by the MachineType value minus Plaining_Machine (0 to 5). The
    /// equipment array and Level_Manager.playerTools keep the same order, and Part and WorkingPart
    /// rely on that match.
    /// </summary>
    public FarmingMachineryPart[] parts;
    public MachineryEquipment[] equipment;
    public Field_Manager wheatField, cornField, workedField, neighbourField;
    public Default_Script objectives;
    public FarmingMachinery machinery;
    public RCC_CarControllerV3 car;
    public BoxCollider vehicleCollider;
    public DirectionalArrow arrow;
    public CameraFacingBillboard label;
    public Camera camera;

    public static Level Build(FarmType crop, CropStatus status, MachineType machine)
    {
        // Clears the engine's lists of behaviours, invokes and coroutines and resets time. Objects
        // from an earlier Build stay in memory but no longer run.
        Engine.NewScene();
        Level level = new Level();
        level.hud = new GameObject("HUD").AddComponent<vHUDController>();

        // The vehicle comes before the implements, as the scene's script order has it: in a frame its Update
        // reads Mount before theirs, so the press that hitches an implement does not also unhitch it.
        GameObject vehicle = new GameObject("Tractor") { tag = "Tractor" };
        level.vehicleCollider = vehicle.AddComponent<BoxCollider>();
        level.car = vehicle.AddComponent<RCC_CarControllerV3>();
        level.car.canControl = true;
        level.machinery = vehicle.AddComponent<FarmingMachinery>();
        // Harvestor_Corn (0) and Harvestor_Wheat (1) pass through unchanged; any other value, e.g.
        // Plowing_Machine (3), gives a plain Tractor.
        level.machinery._machineType = machine <= MachineType.Harvestor_Wheat ? machine : MachineType.Tractor;
        level.machinery.InteractingObject = WorkingPart("Harvester header", vehicle.transform, new Vector3(0, 0, 3));
        // In MachineType order from Plaining_Machine, as the detached parts are.
        level.equipment = new[] { "Plaining machine", "Plowing machine", "Seeding machine", "Spraying machine", "Watering machine", "Trolley" }
            .Select(name => Equipment(name, vehicle.transform)).ToArray();
        (level.machinery.PlainingMachine, level.machinery.PlowingMachine, level.machinery.SeedingMachine,
            level.machinery.SprayingMachine, level.machinery.WateringMachine, level.machinery.Trolly) =
            (level.equipment[0], level.equipment[1], level.equipment[2], level.equipment[3], level.equipment[4], level.equipment[5]);
        // The trolley model is a child of the vehicle at (0,0,-3). Child takes world positions, so
        // its two wheels stand at (-1,0,-3) and (1,0,-3), one on either side of it.
        Transform trolley = level.machinery.Trolly.MainObject.transform;
        RCC_AddOtherWheels extraWheels = trolley.gameObject.AddComponent<RCC_AddOtherWheels>();
        extraWheels.otherWheelsColliders = new[] { new Vector3(-1, 0, -3), new Vector3(1, 0, -3) }
            .Select(position => Child("Trolley wheel", trolley, position).AddComponent<RCC_WheelCollider>()).ToArray();

        GameObject manager = new GameObject("Level manager");
        level.levelManager = manager.AddComponent<Level_Manager>();
        // default places the fade screen at the origin. It starts hidden; Level_Manager.FadeOut
        // shows it and hides it again one second of game time later.
        level.levelManager.fadeScreen = Child("Fade screen", manager.transform, default);
        level.levelManager.fadeScreen.SetActive(false);
        // Range(2, 6) yields the values 2 to 7, and x = 6 * type - 20 spreads them along z = -10:
        // Plaining_Machine at x = -8, Plowing_Machine (3) at -2, Trolly (7) at 22.
        level.parts = Enumerable.Range((int)MachineType.Plaining_Machine, 6)
            .Select(type => Implement((MachineType)type, new Vector3(6 * type - 20, 0, -10))).ToArray();
        level.levelManager.playerTools = level.parts.Select(part => part.gameObject).ToArray();

        // Each field's 15 tiles cover 8 by 4 units from the field's position, so the wheat field
        // (z 20 to 24) and the corn field (z 40 to 44) do not overlap.
        level.wheatField = Field("Wheat field", FarmType.Wheat, new Vector3(0, 0, 20));
        level.cornField = Field("Corn field", FarmType.Corn, new Vector3(0, 0, 40));
        level.workedField = crop == FarmType.Wheat ? level.wheatField : level.cornField;
        // A neighbour's field that no objective drives: it starts itself, ripe.
        level.neighbourField = Field("Neighbour's field", FarmType.Corn, new Vector3(30, 0, 20));
        level.neighbourField.cropStatus = CropStatus.Riped;
        level.neighbourField.OnStart = true;

        level.objectives = new GameObject("Objectives").AddComponent<Default_Script>();
        level.objectives.parent = level.levelManager;
        level.objectives.Objectives = new bool[1];
        level.objectives.checkWheat = crop == FarmType.Wheat;
        level.objectives.checkCorn = crop == FarmType.Corn;
        level.objectives._wheatField = level.wheatField;
        level.objectives._cornField = level.cornField;
        level.objectives._wheatCropStatus = level.objectives._cornCropStatus = status;
        level.objectives.Objectives_Text = new[] { "Work the " + crop + " field with the " + machine };

        // Arrow and label mark the implement to fetch, or the field for a harvester.
        Transform fetch = level.Part(machine)?.transform ?? level.workedField.transform;
        level.arrow = Child("Arrow", vehicle.transform, new Vector3(0, 3, 0)).AddComponent<DirectionalArrow>();
        level.arrow.target = fetch;
        level.camera = new GameObject("Camera").AddComponent<Camera>();
        level.camera.transform.position = new Vector3(0, 12, -25);
        level.camera.transform.LookAt(new Vector3(0, 0, 0));
        // The label rides on an implement; over a field it stands apart, since every child of a field counts as a tile.
        level.label = Child("Label", level.Part(machine)?.transform, fetch.position + new Vector3(0, 3, 0)).AddComponent<CameraFacingBillboard>();
        level.label.m_Camera = level.camera;
        return level;
    }

    static Field_Manager Field(string name, FarmType farmType, Vector3 position)
    {
        GameObject fieldObject = new GameObject(name);
        fieldObject.transform.position = position;
        Field_Manager field = fieldObject.AddComponent<Field_Manager>();
        field.farmType = farmType;
        field.fieldProperties = new Field_Properties
        {
            ripedLand = Look(farmType + " riped"),
            cultivatedLand = Look(farmType + " cultivated"),
            clearedLand = Look(farmType + " cleared"),
            plowedLand = Look(farmType + " plowed"),
            seededLand = Look(farmType + " seeded"),
            wateredLand = Look(farmType + " watered"),
            sprayedLand = Look(farmType + " sprayed")
        };
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 5; column++)
            {
                // Positions are in world space: row 1, column 3 of the wheat field lands at
                // (6,0,22) and is named "Wheat field tile 1,3".
                GameObject tile = Child(name + " tile " + row + "," + column, fieldObject.transform, position + new Vector3(2 * column, 0, 2 * row));
                tile.AddComponent<BoxCollider>();
                tile.AddComponent<MeshRenderer>();
                tile.AddComponent<Crop_Entity>();
            }
        }
        return field;
    }

    // Blank placeholder art: an empty prop and a named material.
    static Land_Property Look(string name) =>
        new Land_Property { _object = new GameObject(name + " prop"), _material = new Material { name = name + " ground" } };

    static FarmingMachineryPart Implement(MachineType type, Vector3 position)
    {
        GameObject tool = new GameObject(type + " (detached)");
        tool.transform.position = position;
        tool.transform.LookAt(position + new Vector3(1, 0, 0));
        FarmingMachineryPart part = tool.AddComponent<FarmingMachineryPart>();
        part._machineryPart = type;
        part._particle = Child(type + " highlight", tool.transform, position);
        part._particle.SetActive(false);
        return part;
    }

    static MachineryEquipment Equipment(string name, Transform vehicle)
    {
        // The vehicle is at the origin at build time, so the model lands at world (0,0,-3) behind
        // it and its working part at (0,0,-4).
        GameObject model = Child(name, vehicle, new Vector3(0, 0, -3));
        MachineryEquipment equipment = new MachineryEquipment { MainObject = model, InteractingObject = WorkingPart(name + " working part", model.transform, new Vector3(0, 0, -4)) };
        // The model is hidden only after its working part is built. That part was also deactivated
        // on its own, so showing the model alone leaves the working part off.
        model.SetActive(false);
        return equipment;
    }

    static GameObject WorkingPart(string name, Transform parent, Vector3 position)
    {
        GameObject workingPart = Child(name, parent, position);
        // The component is added while the object is still active, so any Awake and OnEnable that
        // FarmingTrigger defines run now; the SetActive(false) below then sends OnDisable.
        FarmingTrigger trigger = workingPart.AddComponent<FarmingTrigger>();
        trigger.particle = Child(name + " particle", workingPart.transform, position);
        trigger.particle.SetActive(false);
        workingPart.SetActive(false);
        return workingPart;
    }

    static GameObject Child(string name, Transform parent, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.position = position;
        // The position is set while the object is still a root, and SetParent keeps its place in
        // the world, so callers pass world positions. A null parent leaves the object a root.
        child.transform.SetParent(parent);
        return child;
    }

    /// <summary>
    /// Works for implements only: Seeding_Machine (4) gives parts[2], while Harvestor_Corn,
    /// Harvestor_Wheat, Tractor and any value outside 2 to 7 give null.
    /// </summary>
    public FarmingMachineryPart Part(MachineType type) =>
        type >= MachineType.Plaining_Machine && type <= MachineType.Trolly ? parts[type - MachineType.Plaining_Machine] : null;

    /// <summary>The part that works the field: the implement's, or the vehicle's own as a harvester.</summary>
    public GameObject WorkingPart(MachineType type) => Part(type) ? equipment[type - MachineType.Plaining_Machine].InteractingObject : machinery.InteractingObject;

    /// <summary>
    /// Gives one entry per child, row by row in the order the tiles were added: index 0 is tile 0,0
    /// and index 14 is tile 2,4. A child with no Crop_Entity gives null.
    /// </summary>
    public static Crop_Entity[] Tiles(Field_Manager field) =>
        Enumerable.Range(0, field.transform.childCount).Select(index => field.transform.GetChild(index).GetComponent<Crop_Entity>()).ToArray();

    /// <summary>
    /// With timeScale at 0 the frames still run, but deltaTime is 0 and game time stands still.
    /// Invokes and WaitForSeconds set for a later time then never come due.
    /// </summary>
    public void Run(float seconds)
    {
        for (float time = 0; time < seconds; time += Frame)
            Engine.RunFrame(Frame);
    }

    public void Press(string button)
    {
        // The press is stored under the next frame number, and RunFrame raises frameCount first,
        // so GetButtonDown reads true in exactly this frame. For example, a press stored as 31 is
        // read at frame 31 and is false again at 32.
        CrossPlatformInputManager.SetButtonDown(button);
        Engine.RunFrame(Frame);
    }

    /// <summary>Drives into the detached implement's trigger and presses Mount.</summary>
    public void Hitch(FarmingMachineryPart part)
    {
        machinery.transform.position = part.transform.position;
        // The contact goes only to the implement's own components, and it arrives before the frame
        // in which Mount reads as pressed.
        part.gameObject.SendMessage("OnTriggerEnter", vehicleCollider);
        Press("Mount");
        // The HUD shows the hitch on the next frame.
        Engine.RunFrame(Frame);
    }

    /// <summary>The HUD's ready button.</summary>
    public void ToggleReady()
    {
        machinery.gameObject.SendMessage("ChangeMachineStatus");
        Engine.RunFrame(Frame);
    }

    /// <summary>Drives onto the tile, where it meets the working part's trigger.</summary>
    public void Work(Crop_Entity tile, GameObject workingPart)
    {
        machinery.transform.position = tile.transform.position;
        workingPart.SendMessage("OnTriggerEnter", tile.GetComponent<BoxCollider>());
        Engine.RunFrame(Frame);
    }
}
