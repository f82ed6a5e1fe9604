/*
 * Log category names; Default is the only category declared here.
 */
namespace QuadaRa
{
    public enum LogCategory
    {
        Default
    }
}
