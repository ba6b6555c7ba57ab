/*
 * Serializable record for one purchasable product: the identifier and the callback object and
 * message are set in the inspector, while availability, count, title, currency and price are
 * assigned at runtime through the properties.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Pack {
    public string productIdentifier;
    /// <summary>
    /// Returns the identifier in lowercase, so ids compared against it should be lowercase too; a
    /// null identifier makes ToLower throw.
    /// </summary>
    public string ProductIdentifier { get { return productIdentifier.ToLower(); } }
    private bool available;
    public bool Available { get { return available; } set { available = value; } }
    private int count;
    public int Count { get { return count; } set { count = value; } }
    
    public GameObject purchaseCallbackObject;
    public string purchaseMessage;
    
    private string title;
    public string Title { get { return title; } set { title = value; } }
    private string currencySymbol;
    public string CurrencySymbol { get { return currencySymbol; } set { currencySymbol = value; } }
    private string currencyCode;
    public string CurrencyCode { get { return currencyCode; } set { currencyCode = value; } }
    /// <summary>
    /// Holds a fixed default price string until a store price is assigned.
    /// </summary>
    private string formattedPrice = "$1.99";
    public string FormattedPrice { get { return formattedPrice; } set { formattedPrice = value; } }
}
