/*
 * Holds one in-app purchase offer: the amount granted, price, bonus, and abstract and
 * store-specific product identifiers.
 */
using UnityEngine.Purchasing;

public class InAppConfig {
    public ACValue amount;
    public float dollar;
    public int bonus;
    public string storeAbstractID;
    public string storeID;
    public InAppConfig(long amount, float dollar, int bonus, string abstractID, string storeID = "") {
        this.amount = ACValue.Create(amount);
        this.dollar = dollar;
        this.bonus = bonus;
        this.storeAbstractID = abstractID;
        // An empty storeID, the default, falls back to the abstract ID, so both identifiers match
        // when no store-specific one is given.
        if (storeID == string.Empty) {
            this.storeID = storeAbstractID;
        } else {
            this.storeID = storeID;
        }
    }
}
