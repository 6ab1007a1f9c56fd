/*
 * A live event as the backend describes it; read from the "liveEventData" JSON object of the
 * backend's answer. Nothing reads a field of it yet, so it declares none.
 */
namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
    public class LiveEventRO
    {
    }
}
