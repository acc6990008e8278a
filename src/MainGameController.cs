using System.Collections.Generic;
using UnityEngine;

/// <summary>The level's game controller: the server plate's delivery queue (count and factory ids).</summary>
public class MainGameController : MonoBehaviour {
    public static int deliveryQueueItems;
    public static List<int> deliveryQueueItemsContent = new List<int>();
}
