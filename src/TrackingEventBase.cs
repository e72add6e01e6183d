/*
 * Holds the prefix the event senders put before their event names; empty until set.
 */
using System;
using Models;

public class TrackingEventBase
{
    public string GroupName = String.Empty;
}
