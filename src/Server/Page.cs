/*
 * Target pages for server requests; Server sends each member's name as text, so renaming one
 * changes the request.
 */
namespace Server
{
    enum Page
    {
        Ban,
        Character,
        CharacterFast,
        CharacterFace,
        Inventory,
        InventoryFast,
        Item,
        Login,
        LotteryWheel,
        Payment,
        Pvp,
        Quest,
        Registration,
        Store,
        Timelimit,
        Wear
    }
}
