using UnityEngine;

/// <summary>
/// The store manager that Level.StoreManager refers to; no script calls a member of it.
/// </summary>
public class GuessStoreKitManager : MonoBehaviour
{
}
