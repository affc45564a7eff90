/*
 * Pairs a user and page with the Mirror connection that asked, plus a result slot filled when the
 * request is resolved.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class AggregationRequest
{
    public int page { get; private set; }
    public User user { get; private set; }
    public List<string> result;
    public NetworkConnection con;

    public AggregationRequest(User _user, int _page, NetworkConnection _con)
    {
        page = _page;
        user = _user;
        con = _con;
    }
}
