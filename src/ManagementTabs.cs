namespace WELVAZA
{
    /// <summary>
    /// The management UI's tabs, in the order of ManagementUIManager.Tabs; the hot keys raise
    /// their index.
    /// </summary>
    public static class ManagementTabs
    {
        public enum Tab { Inventory, Crafting, Shop, Quests }
    }
}
