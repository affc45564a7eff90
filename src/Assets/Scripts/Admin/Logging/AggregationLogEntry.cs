/*
 * A log record of one aggregation step for a user: the page, the list shown, and the rankings
 * shown and received. The constructor copies the previous response's final list, initial list,
 * moved items and convictions. It then uses MoveAlgorithm to measure the distance and the number
 * of moved items between the newly shown list and that final list. With a null previous response
 * those fields keep their defaults and only a log line is written.
 */
using System.Collections.Generic;
using UnityEngine;

public class AggregationLogEntry
{
    public int page;
    public User user;
    public List<string> shownList;
    public List<string> receivedList;
    public List<string> lastRoundShownList;
    public List<string> itemsMoved;
    public int totalMovesAllotted;
    public float requestReceivedTime;
    public float requestProcessedTime;
    public float[] receivedRankings;
    public float[] shownRankings;

    public float[] convictions;

    public float moveDist;
    public int moveCount;

    //Gets and processes all necessary stuff from an aggregation log entry
    public AggregationLogEntry(int page, User user, List<string> shownList, float timeProcessed, QuestionResponse lastResponse, float[] shownRankings, float[] receivedRankings)
    {
        this.page = page;
        this.user = user;
        // The lists and arrays are stored as references, so later changes to the caller's lists
        // show up in this entry.
        this.shownList = shownList;
        requestProcessedTime = timeProcessed;
        if (lastResponse != null)
        {
            this.receivedList = lastResponse.finalList;
            totalMovesAllotted = lastResponse.totalMovesAllotted;
            itemsMoved = lastResponse.itemsMoved;
            lastRoundShownList = lastResponse.initialList;
            convictions = lastResponse.convictions;
            // Both measures compare what is shown now against the order the user submitted last
            // round.
            moveDist = MoveAlgorithm.Distance(shownList, lastResponse.finalList);
            //measure amount of moves/context
            moveCount = MoveAlgorithm.CalcItemsMoved(shownList, lastResponse.finalList);
        } else
        {
            Debug.Log("Received null lastResponse");
        }
        this.shownRankings = shownRankings;
        this.receivedRankings = receivedRankings;
    }
}
