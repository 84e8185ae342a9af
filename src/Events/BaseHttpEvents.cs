/*
 * Abstract base for a set of HTTP events, typed through NetworkActions over BaseHttpEvent.
 */
using Obravel.Protocol.BaseNetwork;

namespace Obravel.Protocol.Http.Events
{
    public abstract class BaseHttpEvents : NetworkActions<BaseHttpEvent>
    {
    }
}
