/*
 * Describes one store product and what it grants; the constructor divides the gold amount by 1000,
 * so 200 becomes 0.2.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppData 
{
    public string ID;
    public ProductType Type;
    public float MoneyCount;
    public float GoldCount;
    public int Economy;

    public InAppData(string _id, float _money_count, float _gold_count, int _profit, ProductType _type)
    {
        ID = _id;
        MoneyCount = _money_count;
        GoldCount = _gold_count / 1000;
        Economy = _profit;
        Type = _type;
    }
}
