public static class ShopSectionsController
{
    public enum InMenuButtons
    {
        Garage
    }
}
