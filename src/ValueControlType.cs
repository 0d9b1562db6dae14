/*
 * Marks a value control as read-only (0) or editable (1).
 */
using CALRIBEX.ASF;

namespace CALRIBEX.LANVARO
{
    public enum ValueControlType
    {
        ReadOnly = 0,
        ReadWrite = 1
    }
}
