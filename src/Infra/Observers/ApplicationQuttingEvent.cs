/*
 * Empty marker type; its type alone signals application quitting.
 */
namespace Infra.Observers
{
    public class ApplicationQuttingEvent
    {

    }
}
