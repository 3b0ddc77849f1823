// Plays one level on the stand-in engine: dotnet run --project example -- [crop] [starting CropStatus] [MachineType]
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Arguments are enum names, matched case-sensitively by Enum.Parse, which throws on an unknown
    /// name. Missing arguments default to Wheat, Plained and Plowing_Machine.
    /// </summary>
    public static void Main(string[] args)
    {
        FarmType crop = args.Length > 0 ? Enum.Parse<FarmType>(args[0]) : FarmType.Wheat;
        CropStatus status = args.Length > 1 ? Enum.Parse<CropStatus>(args[1]) : CropStatus.Plained;
        MachineType machine = args.Length > 2 ? Enum.Parse<MachineType>(args[2]) : MachineType.Plowing_Machine;
        Console.WriteLine("Level: the " + crop + " field from " + status + ", worked with the " + machine);

        Level level = Level.Build(crop, status, machine);
        // About 30 frames pass, so Start has run for the live behaviours before the tiles are
        // read.
        level.Run(1f);
        Field_Manager field = level.workedField;
        Crop_Entity[] tiles = Level.Tiles(field);
        // Only tiles[0] is inspected; it stands for the whole field.
        Console.WriteLine(field.name + " after the start: " + Look(tiles[0]) + " on each of its " + tiles.Length + " tiles");
        Console.WriteLine(level.neighbourField.name + ", which starts itself: " + Look(Level.Tiles(level.neighbourField)[0]));

        // Null for the harvesters and Tractor. Those skip hitching and work with the vehicle's own
        // working part.
        FarmingMachineryPart part = level.Part(machine);
        if (part)
        {
            part.EnableParticle();
            level.Hitch(part);
            Console.WriteLine("Hitched: fade screen shown: " + level.levelManager.fadeScreen.activeSelf
                + ", " + part.name + " left the world: " + !part.gameObject.activeSelf
                + ", tractor faces " + level.machinery.transform.rotation * Vector3.forward
                + ", extra wheels on the vehicle: " + level.car.ExtraRearWheelsCollider.Length);
        }
        level.arrow.UpdateTarget(field.transform);
        level.ToggleReady();

        GameObject workingPart = level.WorkingPart(machine);
        GameObject particle = workingPart.GetComponent<FarmingTrigger>().particle;
        // TakeWhile checks before each tile, so once LevelEnd sets timeScale to 0, the remaining
        // tiles are not driven.
        foreach (Crop_Entity tile in tiles.TakeWhile(tile => Time.timeScale > 0))
        {
            level.Work(tile, workingPart);
            Console.WriteLine(tile.name + ": " + Look(tile) + (tile.Interacted ? ", worked" : ", unchanged")
                + "; progress " + field.CurrentProgress.ToString("F1") + " %; work particle " + (particle.activeSelf ? "shown" : "hidden"));
        }
        // About 45 more frames, enough for a one-second Invoke such as the fade screen's hiding to
        // come due, unless play is paused.
        level.Run(1.5f);
        int worked = tiles.Count(tile => tile.Interacted);
        Console.WriteLine(worked + " of " + tiles.Length + " tiles worked, progress " + field.CurrentProgress.ToString("F1")
            + " %; level " + (Time.timeScale == 0 ? "ended" : "not ended") + "; work particle " + (particle.activeSelf ? "shown" : "hidden"));
        if (worked == 0)
            Console.WriteLine("The " + machine + " doesn't fit a " + crop + " field that is " + status + ": no tile changed.");
        Console.WriteLine("Arrow faces " + level.arrow.transform.rotation * Vector3.forward
            + ", label faces " + level.label.transform.rotation * Vector3.forward + " as the camera does");

        if (part)
        {
            // If the level has ended, Press still runs its frame, only with a deltaTime of zero.
            level.Press("Mount");
            Console.WriteLine("Unhitched: " + part.name + " stands at " + part.transform.position
                + ", extra wheels on the vehicle: " + level.car.ExtraRearWheelsCollider.Length);
        }
    }

    static string Look(Crop_Entity tile)
    {
        Transform tileTransform = tile.transform;
        // The tile's last child is read as its prop. With no children the text falls back to "no
        // prop", and with no material to "bare ground".
        string prop = tileTransform.childCount > 0 ? tileTransform.GetChild(tileTransform.childCount - 1).name : "no prop";
        return prop + " on " + (tile.GetComponent<MeshRenderer>().material?.name ?? "bare ground");
    }
}
