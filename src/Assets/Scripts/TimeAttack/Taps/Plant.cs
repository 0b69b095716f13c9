/*
 * Reports itself as an agricultural product whose info has its type field set to 1.
 */
using UnityEngine;

public class Plant : AgriProduct
{
    public override AgriProductInfo GetInfo()
    {
        AgriProductInfo agri = base.GetInfo();
        agri.type = 1;
        return agri;
    }
}
