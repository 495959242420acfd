public enum StateSnake
{
    Alive,
    Death
}
