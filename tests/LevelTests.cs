/*
 * Tests that build the farming level, drive it through input presses, trigger messages and
 * simulated time, and then check the HUD stub, the materials, the active objects and the time
 * scale. Each test gets a new level from the helpers at the top: Started lets one second of play
 * pass, Hitched also mounts an implement, and BothFieldsChecked returns an unstarted level so that
 * a test can watch the start sequence itself. Work applies the plowing working part to the first
 * tiles of a field.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays out the example's level and plays it through the scripts.
public class LevelTests
{
    /// <summary>
    /// One second of play is long enough for the start sequence, which has set the fields by 0.8
    /// seconds in the first test, so callers see a level that is ready to play.
    /// </summary>
    static Level Started(FarmType crop = FarmType.Wheat, CropStatus status = CropStatus.Plained, MachineType machine = MachineType.Plowing_Machine)
    {
        Level level = Level.Build(crop, status, machine);
        level.Run(1f);
        return level;
    }

    static Level Hitched(MachineType machine)
    {
        Level level = Started(machine: machine);
        level.Hitch(level.Part(machine));
        return level;
    }

    /// <summary>
    /// The level is left unstarted so that both objectives are in place before its first frame
    /// runs.
    /// </summary>
    static Level BothFieldsChecked()
    {
        Level level = Level.Build(FarmType.Wheat, CropStatus.Plained, MachineType.Plowing_Machine);
        level.objectives.checkCorn = true;
        level.objectives.Objectives_Text = new[] { "wheat", "corn" };
        return level;
    }

    static void Work(Level level, Field_Manager field, int tiles)
    {
        // The range takes the first tiles entries in order. A later call with a larger count works
        // the earlier tiles again, so progress reflects only the new tiles.
        foreach (Crop_Entity tile in Level.Tiles(field)[..tiles])
            level.Work(tile, level.WorkingPart(MachineType.Plowing_Machine));
    }

    /// <summary>
    /// Rotations are compared as the formatted forward and up vectors. Vector3's text keeps two
    /// decimals, so tiny float differences between equal facings still match.
    /// </summary>
    static string Facing(Transform transform) => $"{transform.rotation * Vector3.forward} {transform.rotation * Vector3.up}";

    [Fact]
    public void LevelStartShowsCheckedObjectivesThenSetsBothFields()
    {
        Level level = BothFieldsChecked();
        level.Run(0.3f);
        Assert.Equal(new[] { "wheat", "corn" }, new[] { level.hud.messages[0], level.hud.messages[1] });
        // At 0.3 seconds the messages are shown but the corn tiles have no material yet. Setting
        // the fields happens after a delay.
        Assert.Null(Level.Tiles(level.cornField)[0].GetComponent<MeshRenderer>().material);
        level.Run(0.5f);
        foreach (Field_Manager field in new[] { level.wheatField, level.cornField })
        {
            foreach (Crop_Entity tile in Level.Tiles(field))
            {
                Assert.Same(field.fieldProperties.clearedLand._material, tile.GetComponent<MeshRenderer>().material);
                Assert.StartsWith(field.fieldProperties.clearedLand._object.name, tile.transform.GetChild(0).name);
                Assert.True(tile.transform.GetChild(0).gameObject.activeSelf);
            }
        }
    }

    [Fact]
    public void FieldThatStartsItselfHandsItselfToItsTiles()
    {
        Level level = Started();
        foreach (Crop_Entity tile in Level.Tiles(level.neighbourField))
        {
            Assert.Same(level.neighbourField, tile._fieldManager);
            Assert.Same(level.neighbourField.fieldProperties.ripedLand._material, tile.GetComponent<MeshRenderer>().material);
        }
    }

    [Fact]
    public void MountInsideAPartsTriggerHitchesIt()
    {
        Level level = Hitched(MachineType.Plowing_Machine);
        FarmingMachineryPart part = level.Part(MachineType.Plowing_Machine);
        Assert.True(level.levelManager.fadeScreen.activeSelf);
        Assert.Equal(Facing(part.transform), Facing(level.machinery.transform));
        Assert.True(level.machinery.PlowingMachine.MainObject.activeSelf);
        Assert.False(part.gameObject.activeSelf);
        Assert.True(level.hud.mounted);
    }

    [Fact]
    public void MountOutsideAPartsTriggerHitchesNothing()
    {
        Level level = Started();
        FarmingMachineryPart part = level.Part(MachineType.Plowing_Machine);
        void PressMountAndSeeNothingHitched()
        {
            level.Press("Mount");
            Assert.False(level.machinery.isMounted);
            Assert.True(part.gameObject.activeSelf);
        }
        PressMountAndSeeNothingHitched();
        // The vehicle enters and then leaves the trigger, so at the press it is outside the part's
        // trigger.
        part.gameObject.SendMessage("OnTriggerEnter", level.vehicleCollider);
        part.gameObject.SendMessage("OnTriggerExit", level.vehicleCollider);
        PressMountAndSeeNothingHitched();
        // A tile's collider entering the trigger is not the vehicle, so Mount still finds nothing
        // to hitch.
        part.gameObject.SendMessage("OnTriggerEnter", Level.Tiles(level.wheatField)[0].GetComponent<BoxCollider>());
        PressMountAndSeeNothingHitched();
    }

    [Fact]
    public void MountWhileMountedPutsThePartBackWhereItsImplementStood()
    {
        Level level = Hitched(MachineType.Watering_Machine);
        // The vehicle is moved away from where the part was picked up, so the test can show that
        // the part lands at the implement's new spot and not back at its old one.
        level.machinery.transform.position = new Vector3(5, 0, 5);
        Vector3 implementPosition = level.machinery.WateringMachine.MainObject.transform.position;
        level.Press("Mount");
        Assert.True(level.Part(MachineType.Watering_Machine).gameObject.activeSelf);
        Assert.Equal(implementPosition, level.Part(MachineType.Watering_Machine).transform.position);
        Assert.False(level.machinery.WateringMachine.MainObject.activeSelf);
        Assert.False(level.hud.mounted);
    }

    [Fact]
    public void ReadyTogglesTheWorkingPartOfTheImplementOrHarvester()
    {
        Level level = Hitched(MachineType.Plowing_Machine);
        level.ToggleReady();
        Assert.True(level.machinery.PlowingMachine.InteractingObject.activeSelf);
        Assert.True(level.hud.ready);
        level.ToggleReady();
        Assert.False(level.machinery.PlowingMachine.InteractingObject.activeSelf);
        Assert.False(level.machinery.isReady);

        // A harvester is made ready without any hitch, and its own interacting object is switched
        // on.
        Level harvester = Started(machine: MachineType.Harvestor_Wheat);
        harvester.ToggleReady();
        Assert.True(harvester.machinery.InteractingObject.activeSelf);
    }

    [Fact]
    public void ReadyIsRefusedWithNoImplementAndForTheTrolley()
    {
        Level level = Started();
        level.ToggleReady();
        Assert.False(level.machinery.isReady);
        level.Hitch(level.Part(MachineType.Trolly));
        level.ToggleReady();
        Assert.False(level.machinery.isReady);
    }

    [Fact]
    public void WorkingATileGivesItTheNextLookAndCountsItOnce()
    {
        Level level = Hitched(MachineType.Plowing_Machine);
        level.ToggleReady();
        Crop_Entity tile = Level.Tiles(level.wheatField)[0];
        Work(level, level.wheatField, 1);
        Assert.Same(level.wheatField.fieldProperties.plowedLand._material, tile.GetComponent<MeshRenderer>().material);
        Assert.Equal(0, tile.transform.childCount);
        Assert.False(tile.GetComponent<BoxCollider>().enabled);
        Work(level, level.wheatField, 1);
        // The second pass over the same tile is not counted again. One tile out of the field's
        // fifteen gives 100/15, about 6.667 percent.
        Assert.Equal(100f / 15, level.wheatField.CurrentProgress, 3);

        GameObject particle = level.WorkingPart(MachineType.Plowing_Machine).GetComponent<FarmingTrigger>().particle;
        // The particle is on at 0.5 seconds and off again by 1.5 seconds.
        level.Run(0.5f);
        Assert.True(particle.activeSelf);
        level.Run(1f);
        Assert.False(particle.activeSelf);
    }

    [Theory]
    [InlineData(MachineType.Seeding_Machine, CropStatus.Plained, false)]
    [InlineData(MachineType.Harvestor_Corn, CropStatus.Riped, false)]
    [InlineData(MachineType.Harvestor_Wheat, CropStatus.Riped, true)]
    public void ATileChangesOnlyWhenTheMachineFitsTheStageAndTheHarvesterTheCrop(MachineType machine, CropStatus status, bool changes)
    {
        Level level = Started(FarmType.Wheat, status, machine);
        // Part can return no object, as when the machine is a harvester, and then the hitch is
        // skipped.
        if (level.Part(machine))
            level.Hitch(level.Part(machine));
        level.ToggleReady();
        Crop_Entity tile = Level.Tiles(level.wheatField)[0];
        level.Work(tile, level.WorkingPart(machine));
        Assert.Equal(changes, tile.Interacted);
    }

    [Fact]
    public void LevelEndsOnceAsCompleteWhenTheFieldReaches71Point2Percent()
    {
        // The HUD and level log go to the console, so Console.Out is captured and then restored
        // before the asserts.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Level level = Hitched(MachineType.Plowing_Machine);
        level.ToggleReady();
        // Ten tiles give 66.7 percent, which is below 71.2 percent, so time keeps running.
        Work(level, level.wheatField, 10);
        Assert.Equal(1, Time.timeScale);
        // The first ten tiles are worked again without being counted, and the eleventh brings
        // progress to 73.3 percent. The extra second of play then checks that the completion line
        // is written only once.
        Work(level, level.wheatField, 11);
        level.Run(1f);
        Console.SetOut(console);
        Assert.Equal(0, Time.timeScale);
        Assert.Single(Regex.Matches(log.ToString(), "Level complete, reward 200"));
    }

    [Fact]
    public void WithBothFieldsCheckedTheLevelWaitsForBoth()
    {
        Level level = BothFieldsChecked();
        level.Run(1f);
        level.Hitch(level.Part(MachineType.Plowing_Machine));
        level.ToggleReady();
        // All fifteen corn tiles reach 100 percent, yet the level waits because the wheat field is
        // still untouched.
        Work(level, level.cornField, 15);
        Assert.Equal(1, Time.timeScale);
        Work(level, level.wheatField, 11);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BillboardTurnsWithTheCamera()
    {
        Level level = Started();
        level.camera.transform.LookAt(new Vector3(10, 0, 0));
        // A single frame is enough for the label to take the camera's new facing.
        Engine.RunFrame();
        Assert.Equal(Facing(level.camera.transform), Facing(level.label.transform));
    }

    [Fact]
    public void ArrowHidesWithoutATargetAndPointsAtOneAboutTheVerticalAxis()
    {
        Level level = Started();
        level.arrow.UpdateTarget(null);
        Engine.RunFrame();
        Assert.False(level.arrow.gameObject.activeSelf);
        level.arrow.UpdateTarget(level.cornField.transform);
        Engine.RunFrame();
        Assert.True(level.arrow.gameObject.activeSelf);
        // The arrow's forward stays level with the ground because it turns only about the vertical
        // axis.
        Assert.Equal("(0.00, 0.00, 1.00)", (level.arrow.transform.rotation * Vector3.forward).ToString());
    }

    [Fact]
    public void TrolleyHandsItsWheelsToTheVehicleWhileHitched()
    {
        Level level = Hitched(MachineType.Trolly);
        Assert.Equal(level.machinery.Trolly.MainObject.GetComponent<RCC_AddOtherWheels>().otherWheelsColliders, level.car.ExtraRearWheelsCollider);
        level.Press("Mount");
        // Unmounting the trolley empties the vehicle's extra rear wheel list.
        Assert.Empty(level.car.ExtraRearWheelsCollider);
    }

    [Fact]
    public void EnableParticleShowsThePartsParticle()
    {
        FarmingMachineryPart part = Started().Part(MachineType.Seeding_Machine);
        part.EnableParticle();
        Assert.True(part._particle.activeSelf);
    }
}
