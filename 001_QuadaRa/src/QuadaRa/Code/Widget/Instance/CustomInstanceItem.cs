/*
 * Classifies MInstanceItem kinds. isHandle is true only for the indexed and keyed instance kinds
 * and the three property or field handle kinds. isEditable is false only for a read-only property
 * handle.
 */
namespace QuadaRa
{
    public static class MInstanceItemExtend
    {
        public static bool isHandle(this MInstanceItem.InstanceItemType type)
        {
            switch (type)
            {

                case MInstanceItem.InstanceItemType.INSTNCE_WITH_INDEX:
                case MInstanceItem.InstanceItemType.INSTNCE_WITH_KEY:
                case MInstanceItem.InstanceItemType.HANDLE_PROPERTY_READ_ONLY:
                case MInstanceItem.InstanceItemType.HANDLE_PROPERTY_EDITABLE:
                case MInstanceItem.InstanceItemType.HANDLE_FIELD:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Every other item type, including kinds that are not handles, reports editable.
        /// </summary>
        public static bool isEditable(this MInstanceItem item)
        {
            MInstanceItem.InstanceItemType type = item.instanceItemType;
            switch (type)
            {
                case MInstanceItem.InstanceItemType.HANDLE_PROPERTY_READ_ONLY:
                    return false;
            }

            return true;
        }
    }
}
