using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//assign at prefab
public class QuestDescription : MonoBehaviour, IPointerEnterHandler
{
    [Header("Alpha")]
    public CanvasGroup ThisCanvasGroup;

    [Header("UI Components")]
    public TextMeshProUGUI QuestTitle;
    public TextMeshProUGUI QuestObjective;
    public TextMeshProUGUI QuestObjective_1, QuestObjective_2, QuestObjective_3;
    public TextMeshProUGUI QuestDistance;
    public Image QuestIcon;

    [Header("Quest Data")]
    public string QuestTitleText, LocationName;
    public bool MultipleLocation = false;
    [HideInInspector]
    public GameObject QuestLocationObject;
    [HideInInspector]
    public QuestManager QuestManager;
    [HideInInspector]
    public QuestWayPoint QuestWayPoint;
    [HideInInspector]
    public SubQuestChecker ThisQuestSubQuestChecker;

    [HideInInspector]
    public bool SubQuest1, SubQuest2, SubQuest3;

    [Header("SFX Components")]
    public MusicManager MusicManager;
    public Transform CameraPosition;

    [Header("Mini Quest Panel Bool")]
    public bool IsMiniQuestPanel;


    // Start is called before the first frame update
    void Start()
    {
        // QuestManager is assigned by whoever spawns this panel and must be set before Start.
        CameraPosition = QuestManager.MainCamera.transform;
       MusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
    }

    // Update is called once per frame
    //only for mini quest panel in title
    void Update()
    {
        // Distance shows only for single-location quests on the mini panel.
        if(IsMiniQuestPanel && gameObject.activeInHierarchy && QuestLocationObject != null)
        {
            if (!MultipleLocation)
            {
                // World units shown as meters, as elsewhere. Example: 30 units apart shows "30 M".
                string NewDistance = (Vector3.Distance(QuestLocationObject.transform.position, QuestManager.PlayerObject.transform.position)).ToString("F0") + " M";
                QuestTitle.text = QuestTitleText + "\n" + "(" + NewDistance + ")";
            }
        }
    }

    //sfx
    public void PlaySFX(string Name)
    {
        if (MusicManager != null)
        {
            MusicManager.PlaySFX(Name, CameraPosition.position);
        }
    }

    //only for quest notasssigned
    public void QuestNotAssigned()
    {
        ThisCanvasGroup.gameObject.SetActive(false);
    }

    //when quest assigned and it is in-progress, not yet finish
    public void QuestAssigned()
    {
        ThisCanvasGroup.gameObject.SetActive(true);

    }

    //when quest just started
    public void StartedQuest()
    {
        QuestAssigned();
        QuestTitle.color = Color.white;
        QuestObjective.color = Color.white;
    }

    //when quest is done
    public void QuestSuccess()
    {
        QuestTitle.color = Color.yellow;
        QuestObjective.color = Color.yellow;
        QuestObjective_1.gameObject.SetActive(false);
        QuestObjective_2.gameObject.SetActive(false);
        QuestObjective_3.gameObject.SetActive(false);
    }

    //set panel on the right top
    public void SetRightBar()
    {
        // set quest description panel to true if it is false
        if (!QuestManager.QuestUIRightPanel.activeInHierarchy)
        {
            QuestManager.QuestUIRightPanel.SetActive(true);
        }
        QuestManager.QuestTitleText.text = QuestTitle.text;
        QuestManager.QuestLocationText.text = LocationName;
        QuestManager.QuestObjectiveText.text = QuestObjective.text;
        QuestManager.QuestObjectiveRequirementText_1.text = QuestObjective_1.text;
        QuestManager.QuestObjectiveRequirementText_2.text = QuestObjective_2.text;
        QuestManager.QuestObjectiveRequirementText_3.text = QuestObjective_3.text;
    }

    //enable minimap target
    public void AssignTarget()
    {
        // Acts as a toggle: choosing the tracked quest again clears the waypoint.
        if (QuestLocationObject != null)
        {
            if (QuestWayPoint.target != QuestLocationObject.transform) //on
            {
                QuestWayPoint.target = QuestLocationObject.transform;
                QuestWayPoint.MinimapWaypoint.SetActive(true);
                if (ThisQuestSubQuestChecker != null)
                {

                    //disable all waypoint first, if got any, we will add on top of it
                    foreach (var item in FindObjectsOfType<SubQuestChecker>())
                    {
                        if(item != ThisQuestSubQuestChecker)
                        {
                            item.DisableAllMultipleQuestWayPointsOnMiniMap();
                        }
                    }
                   

                    // All markers are shown first and finished sub-quests are hidden after, so the
                    // order matters.
                    ThisQuestSubQuestChecker.EnableAllMultipleQuestWayPointsOnMiniMap();
                    if (SubQuest1)
                    {
                        //if sub quest is done, timer will set to not active so we just disable it permanentaly
                        ThisQuestSubQuestChecker.MultipleQuestWayPointsInMiniMap[0].SetActive(false);
                    }
                    if (SubQuest2)
                    {
                        ThisQuestSubQuestChecker.MultipleQuestWayPointsInMiniMap[1].SetActive(false);
                    }
                    if (SubQuest3)
                    {
                        ThisQuestSubQuestChecker.MultipleQuestWayPointsInMiniMap[2].SetActive(false);
                    }
                }

            }
            else // off
            {
                QuestWayPoint.MinimapWaypoint.SetActive(false);
                QuestWayPoint.target = null;
                if (ThisQuestSubQuestChecker != null)
                {
                    ThisQuestSubQuestChecker.DisableAllMultipleQuestWayPointsOnMiniMap();
                }
            }
        }

    }

    //destroy button to self destroy if need to
    public void DestroyThisObject()
    {
        // Removes only this component; the GameObject and its UI stay.
        Destroy(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Looked up again in case a hover comes before Start has run.
        if (MusicManager == null)
        {
            MusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
        if (MusicManager != null)
        {
            MusicManager.PlaySFX("Button 1", CameraPosition.position);
        }
        SetRightBar();
    }
}
