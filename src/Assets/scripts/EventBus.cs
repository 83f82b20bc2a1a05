/*
 * Holds one static delegate that scripts can add handlers to and invoke.
 */
using System;

public static class EventBus
{
    public static Action Dialog;
}
