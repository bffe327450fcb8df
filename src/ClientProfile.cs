/*
 * Returns a client's history items of a requested kind: enrolment items come from the client's
 * Operations, schedules are loaded for the client, and any other type gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The history of a client, by kind of item.
/// </summary>
public class ClientProfile
{
    private Client client_;

    public ClientProfile(Client client) { client_ = client; }

    public Client Client { get { return client_; } }

    public List<Common.DataItem> GetItems(Type type)
    {
        if (type == typeof(Client.EnrollItem))
            return client_.Operations.Cast<Common.DataItem>().ToList();
        if (type == typeof(Client.Schedule))
            return Client.Schedule.Load(client_).Cast<Common.DataItem>().ToList();
        return new List<Common.DataItem>();
    }
}
