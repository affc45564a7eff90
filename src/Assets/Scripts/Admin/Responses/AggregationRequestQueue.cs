/*
 * Holds open aggregation requests and moves each to a completed list once answered. Adding a
 * request raises hasNewUpdates; Clear replaces both lists and lowers the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class AggregationRequestQueue
{
    public bool hasNewUpdates = false;

    List<AggregationRequest> requests = new List<AggregationRequest>();
    List<AggregationRequest> completedRequests = new List<AggregationRequest>();

    public void AddRequestToQueue(AggregationRequest r)
    {
        requests.Add(r);
        hasNewUpdates = true;
    }
    public List<AggregationRequest> GetAvailableRequests(int activePageID)
    {
        // Returns a new list of requests for pages up to the active one, such as pages 1 to 3 when
        // the active page is 3, without removing them.
        return requests.FindAll(o => o.page <= activePageID);
    }
    public void ResolveRequest(AggregationRequest r, List<string> aggregation)
    {
        try
        {
            // Remove returns false for an absent request rather than throwing, so the result is
            // still attached and the request added to the completed list.
            requests.Remove(r);
            r.result = aggregation;
            completedRequests.Add(r);
        }
        catch
        {
            Debug.LogError("Request was not in open requests!");
        }
    }
    public void Clear()
    {
        requests = new List<AggregationRequest>();
        completedRequests = new List<AggregationRequest>();
        hasNewUpdates = false;
    }
}
