/*
 * Builds a flat list of IDs by repeating each entry of DuplicateBy5, DuplicateBy10, DuplicateBy20
 * and DuplicateBy50 five, ten, twenty or fifty times, then stores the list as a JSON array in
 * JsonString. The new entries are appended after whatever PlayFabInstanceIDs already holds. The
 * groups are added in the order 5, 10, 20, 50, and each ID's copies sit together. For example,
 * DuplicateBy5 = [A] and DuplicateBy10 = [B] add five A then ten B, 15 entries in all.
 */
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class SetupItemForNewPlayer : MonoBehaviour
{
    /// <summary>
    /// Entries set in the inspector stay at the front; Start adds its copies after them, and an
    /// empty list simply gets only the copies.
    /// </summary>
    public List<string> PlayFabInstanceIDs;

    /// <summary>
    /// An ID listed twice here is repeated twice, giving ten copies; an ID placed in two lists gets
    /// the sum, e.g. 5 + 10 = 15 copies.
    /// </summary>
    public List<string> DuplicateBy5;
    public List<string> DuplicateBy10;
    public List<string> DuplicateBy20;
    public List<string> DuplicateBy50;

    public string JsonString;
    // Start is called before the first frame update
    void Start()
    {
        // Each pass adds five copies, so three IDs here add 15 entries.
        foreach (var item in DuplicateBy5)
        {
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
        }

        // Each pass adds ten copies of the ID.
        foreach (var item in DuplicateBy10)
        {
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
        }

        // Two blocks of ten give twenty copies per ID.
        foreach (var item in DuplicateBy20)
        {
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);

            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
        }

        // Five blocks of ten give fifty copies per ID, so two IDs here add 100 entries.
        foreach (var item in DuplicateBy50)
        {
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);

            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);

            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);

            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);

            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
            PlayFabInstanceIDs.Add(item);
        }

        // Serialized after all four groups are added, so the JSON array keeps the list's order,
        // e.g. ["A","A","A","A","A","B",…]; it is built once, in Start, and later changes to the
        // lists are not reflected.
        JsonString = JsonConvert.SerializeObject(PlayFabInstanceIDs);
    }
}
