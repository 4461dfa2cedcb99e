/*
 * Shows reward pop-ups. AddReward parses a "Type_Name_Quantity" string into a queued entry and, if
 * no display is running, starts ShowReward, which shows the head of the queue, waits, hides it,
 * removes it and restarts itself until the queue is empty, with Busy marking that a chain is
 * running. AddRewardToGrid instead writes the texts into this object, clones it under Grid and
 * flags the clone, whose Update starts a one-off show-and-hide that ends by destroying the clone.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestReward : MonoBehaviour
{
    [Header("Item Icon")]
    public Sprite ItemImage;
    
    [Header("Money Icon")]
    public Sprite MoneyImage;
    
    [Header("Icon Placeholder")] 
    public Image IconPlaceholder;
    
    [Header("Canvas")] 
    public GameObject Grid;
    public CanvasGroup RewardCanvas;
    public TextMeshProUGUI QuantityPlaceholder;
    public TextMeshProUGUI RewardNamePlaceholder;

    [Header("Time To Show Reward Canvas")]
    [SerializeField] private float TimeForShow;

    [Header("DG Value")]
    [SerializeField] private float LerpTimeDuration;
    [SerializeField] private Vector3 DefaultPosition;
    [SerializeField] private Vector3 FinishPosition;

    private bool isGridReward;
    private float initialY;
    
    //! BACKEND !

    [HideInInspector]
    public List<QueueReward> QueueRewards = new List<QueueReward>();
    public bool Busy;

    //! FUNCTION !

    public void AddReward(string Parameter)
    {
        // Needs at least three underscore-separated parts or the indexing throws; "Item_Potion_3"
        // gives Type "Item", Name "Potion" and Quantity "3", while "Item_Big_Potion_3" gives Name
        // "Big" and Quantity "Potion".
        string[] parts = Parameter.Split('_');
        QueueReward queue = new QueueReward()
        {
            Type = parts[0],
            Name = parts[1],
            Quantity = parts[2],
        };
        QueueRewards.Add(queue);

        // Rewards added while Busy only join the queue; the running chain picks them up before it
        // clears Busy.
        if (!Busy)
        {
            Busy = true;
            StartCoroutine(ShowReward());
        }
    }

    public void Update()
    {
        // Runs once per clone: the flag set by AddRewardToGrid is cleared right after the
        // coroutine starts.
        if(isGridReward)
        {
            initialY = RewardCanvas.gameObject.transform.position.y;
            StartCoroutine(ShowRewardToGrid());
            isGridReward = false;
        }
    }

    private IEnumerator ShowReward()
    {
        // Any type other than "Item" gets the money icon.
        IconPlaceholder.sprite = QueueRewards[0].Type == "Item" ? ItemImage : MoneyImage;
        QuantityPlaceholder.text = QueueRewards[0].Quantity;
        RewardNamePlaceholder.text = QueueRewards[0].Name;
       
        ShowCanvas();

        yield return new WaitForSeconds(TimeForShow);

        HideCanvas();
        // The next reward waits for the hide tweens to end, or they would fade it out at once.
        yield return new WaitForSeconds(LerpTimeDuration);
        QueueRewards.RemoveAt(0);

        if (QueueRewards.Count != 0)
        {
            StartCoroutine(ShowReward());
        }
        else
        {
            Busy = false;
        }
    }

    public void AddRewardToGrid(string Parameter)
    {
        string[] parts = Parameter.Split('_');
        QueueReward queue = new QueueReward()
        {
            Type = parts[0],
            Name = parts[1],
            Quantity = parts[2],
        };

        IconPlaceholder.sprite = queue.Type == "Item" ? ItemImage : MoneyImage;
        QuantityPlaceholder.text = queue.Quantity;
        RewardNamePlaceholder.text = queue.Name;
        // The clone copies this object along with the icon and texts just set, which is why they
        // are written before Instantiate.
        GameObject instance = Instantiate(this.gameObject, Grid.transform);
        instance.GetComponent<QuestReward>().isGridReward = true;
    }

    private IEnumerator ShowRewardToGrid()
    {
        ShowCanvasGrid();
        yield return new WaitForSeconds(TimeForShow);
        HideCanvasGrid();
        yield return new WaitForSeconds(TimeForShow);
        Destroy(gameObject);
    }

    private void ShowCanvas()
    {
        RewardCanvas.DOFade(1, 0);
        RewardCanvas.gameObject.transform.DOLocalMove(FinishPosition, .4f);
    }

    private void HideCanvas()
    {
        RewardCanvas.DOFade(0, LerpTimeDuration);
        RewardCanvas.gameObject.transform.DOLocalMove(DefaultPosition, LerpTimeDuration);
    }

    private void ShowCanvasGrid()
    {
        RewardCanvas.DOFade(1, 0);
        RewardCanvas.gameObject.transform.DOLocalMoveX(FinishPosition.x, .4f);
    }

    private void HideCanvasGrid()
    {
        RewardCanvas.DOFade(0, LerpTimeDuration);
        RewardCanvas.gameObject.transform.DOLocalMoveX(DefaultPosition.x, LerpTimeDuration);
    }

    public struct QueueReward
    {
        public string Type;
        public string Name;
        public string Quantity;
    } 
}
