/*
 * Declares the choice button whose ButtonData holds its WGGuessingType.
 */
namespace Game.WeddingGame
{
    public class WGGuessingItemButtom : ZenmeNia.TallenorUIDataButton<WGGuessingItemButtom, WGGuessingType>
    {
    }
}
