public enum EPowerUp
{
    WhiteColor,
    FireRate
}
