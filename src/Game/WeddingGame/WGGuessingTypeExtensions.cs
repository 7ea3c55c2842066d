/*
 * Maps each guessing type to its sprite index: Scissors 0, Rock 1, Paper 2. Any other value falls
 * back to 0, the same as Scissors.
 */
namespace Game.WeddingGame
{
    public static class WGGuessingTypeExtensions
    {
        public static int GetIndex(this WGGuessingType type)
        {
            switch (type)
            {
                case WGGuessingType.Scissors:
                    return 0;
                case WGGuessingType.Rock:
                    return 1;
                case WGGuessingType.Paper:
                    return 2;
                default:
                    return 0;
            }
        }
    }
}
