/*
 * Runs an in-game developer console: the back-quote key toggles it, OnGUI draws an optional
 * command list and a text field, and pressing Return passes the typed text to HandleInput, which
 * runs every registered command whose id appears in it. Commands are built once in Awake as static
 * DebugCommand fields and gathered in commandList, which both the help view and HandleInput read.
 * The object survives scene loads, so the same console stays available across scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class DebugController : MonoBehaviour
{
    bool showConsole;
    bool showHelp;
    string input;
    public static DebugCommand COMPLETE_ALL_QUESTS;
    public static DebugCommand WIN_BATTLE;
    public static DebugCommand HELP;

    //For console design
    public GUIStyle style;    

    public List<object> commandList;

    private Vector2 scroll; 


    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The quest and battle actions look up their managers by object name only when invoked, so
        // they work only in a scene holding an object named exactly "QuestManager" or "Battle
        // Manager" with that component.
        COMPLETE_ALL_QUESTS = new DebugCommand("-CompleteCurrentQuest", "Completes the current quest", "-CompleteCurrentQuest",
         () =>
         {
             GameObject.Find("QuestManager").GetComponent<QuestManager>().CompleteAllCurrentQuests();
             Debug.Log("All Current Quests Completed!");
         });
        WIN_BATTLE = new DebugCommand("-WinBattle", "Wins the current battle", "-WinBattle",
        () =>
        {
            GameObject.Find("Battle Manager").GetComponent<BattleManager>().CheatEnd();
        });
        HELP = new DebugCommand("-list", "Shows a list of commands", "-list",
        () =>
        {
            showHelp = true;
        });
        // Entries are stored as object, so every reader casts each one back to DebugCommandBase
        // before use.
        commandList = new List<object>
        {
            COMPLETE_ALL_QUESTS,
            WIN_BATTLE,
            HELP
        };
    }
    
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.BackQuote)) showConsole = !showConsole;
    }

    //Debug User Interface
    private void OnGUI()
    {
        // The back-quote key (Update) opens and closes the console.
        if(!showConsole){ return;}

        if (Event.current.keyCode == KeyCode.Return)
        {
            {
                if (showConsole)
                {
                    HandleInput();
                    input = "";
                }
            }
        }
        else { 
            float y = 0f;
            
            if (showHelp)
            {
                GUI.Box(new Rect(0, y, Screen.width, 100), "");

                Rect viewport = new Rect(0, 0, Screen.width - 30, 30 * commandList.Count);

                scroll = GUI.BeginScrollView(new Rect(0, y + 5f, Screen.width, 90), scroll, viewport); 

                for (int i = 0; i < commandList.Count; i++)
                {
                    DebugCommandBase commandBase = commandList[i] as DebugCommandBase;
                    string label = $"{commandBase.commandFormat} - {commandBase.commandDescription}";
                    Rect labelRect = new Rect(5, 20 * i, viewport.width - 100, 30);

                    GUI.Label(labelRect, label, style);
                }

                GUI.EndScrollView();

                y += 100;
            }
            
            GUI.Box(new Rect(0, y, Screen.width, 40), "");
            
            //Input command
            GUI.backgroundColor = new Color(0, 0, 0, 0);
            input = GUI.TextField(new Rect(10f, y + 5, Screen.width - 20f, 40f), input, style);
        }
    }

    private void HandleInput()
    {
     
            for(int i = 0; i < commandList.Count; i++)
            {
                DebugCommandBase commandBase = commandList[i] as DebugCommandBase;
                // Matching is by substring, so "-list -WinBattle" runs both commands in list
                // order, and extra text around an id is ignored.
                if (input.Contains(commandBase.commandId))
                {
                    if (commandList[i] is DebugCommand)
                        (commandList[i] as DebugCommand).Invoke();
                }

            }
     
    }
}
