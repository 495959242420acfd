public enum StyleSnake
{
}
