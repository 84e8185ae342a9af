/*
 * Empty abstract base that groups HTTP-layer events under a single event type.
 */
using Obravel.Protocol.CustomEvents;

namespace Obravel.Protocol.Http.Events
{
    public abstract class BaseHttpEvent : BaseEvent
    {
    }
}
