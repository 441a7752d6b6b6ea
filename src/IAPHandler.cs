using UnityEngine;

public class IAPHandler : MonoBehaviour {
    /// <summary>
    /// The store's status text.
    /// </summary>
    public static string errorMsg = string.Empty;
}
