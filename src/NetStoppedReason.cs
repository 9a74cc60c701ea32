/*
 * Why a socket connection stopped: the cause is unknown, or the component stopped.
 */
namespace NetSockets
{
    public enum NetStoppedReason
    {
        UnKnown,
        ComponentStopped,
    }
}
