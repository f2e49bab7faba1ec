// Stand-in for the in-app billing plug-in (Android store purchases): no store is here, so every
// money purchase answers unpaid and a restore restores nothing. Only the test assembly may set
// it to pay, through the internal switch below.
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

public static class InAppBilling
{
    /// <summary>Whether purchases are paid; false unless a test sets it.</summary>
    internal static bool pays;

    /// <summary>Asks the store for the product; returns whether it was paid.</summary>
    public static bool Purchase(string productId)
    {
        Console.WriteLine("InAppBilling: Purchase " + productId + " -> " + (pays ? "paid" : "unpaid"));
        return pays;
    }

    /// <summary>Restores earlier purchases: there are none.</summary>
    public static void RestoreTransactions()
    {
        Console.WriteLine("InAppBilling: RestoreTransactions -> nothing restored");
    }
}
