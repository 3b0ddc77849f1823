/*
 * Runs one farming level. Half a second after start it sets both fields to their starting
 * statuses, and it shows an objective line for each checked crop. Each frame while the game is
 * unpaused, it checks field progress against the threshold and ends the level once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Default_Script : MonoBehaviour
{
    public Level_Manager parent;
    bool levelComplete = false;
    public bool[] Objectives;

    public GameObject[] Activities;

    public bool checkWheat;
    public CropStatus _wheatCropStatus;
    public Field_Manager _wheatField;

    [Space]
    public bool checkCorn;
    public CropStatus _cornCropStatus;
    public Field_Manager _cornField;

    public string[] Objectives_Text;
    public string[] Messages;

    bool coRoutine;
    bool coRoutineDone = false;
   
    MobileControlsUI mobileControls;

    void Start()
    {
        // Delayed so each Field_Manager has already built its templates in its own Start before
        // the broadcast copies them.
        Invoke("InitializeFields", 0.5f);
        // Counts objective slots, so the corn text goes to slot 1 when wheat is also checked and
        // to slot 0 otherwise.
        int _totalTasks = 0;

        if (checkWheat)
        {
            vHUDController.instance.SetMessage(Objectives_Text[_totalTasks], _totalTasks);
            _totalTasks++;
        }
        if (checkCorn)
        {
            vHUDController.instance.SetMessage(Objectives_Text[_totalTasks], _totalTasks);
        }
    }

    void InitializeFields()
    {
        _wheatField.SetStatus(_wheatCropStatus);
        _cornField.SetStatus(_cornCropStatus);
    }

    void Update()
    {
        if (Time.timeScale > 0)
        {
            if (!Objectives[0])
            {
                if (checkWheat)
                {
                    // A field counts as done at 71.2 percent of its tiles.
                    Objectives[0] = _wheatField.CurrentProgress >= 71.2f;
                }

                if (checkCorn)
                {
                    // With both crops checked, both fields must pass; with only corn checked, the
                    // wheat result is ignored.
                    Objectives[0] = (Objectives[0] || !checkWheat) && _cornField.CurrentProgress >= 71.2f;
                }
                // The flag makes sure LevelEnd is reported only once.
                if (Objectives[0] && !levelComplete)
                {
                    Debug.Log("Level Complete Called", this);
                    Level_Manager.instance.LevelEnd(200, true, -1);
                    levelComplete = true;
                }

            }
        }
    }

    IEnumerator Delayed_Objective(float time)
    {
        yield return new WaitForSeconds(time);
        coRoutineDone = true;
    }
}
