// Stand-in for the Soomla store. It is a billing stand-in: it answers unpaid, so every balance is 0 and
// BuyItem never pays. Only a test's own call to SetBalance changes a balance.
using System.Collections.Generic;

namespace Soomla.Store
{
    public class LifetimeVG
    {
        public string Name, Description, ItemId;
        public LifetimeVG(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public static class StoreInventory
    {
        static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
        /// <summary>The items a purchase was asked for, none of them paid.</summary>
        public static readonly List<string> buyAttempts = new List<string>();

        public static int GetItemBalance(string itemId) { return balances.TryGetValue(itemId, out int b) ? b : 0; }
        public static void BuyItem(string itemId) { buyAttempts.Add(itemId); }
        /// <summary>For tests only.</summary>
        public static void SetBalance(string itemId, int balance) { balances[itemId] = balance; }
    }
}
