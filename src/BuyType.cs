/*
 * How an item is paid for: coins, gems, the lottery, a watched ad or real money.
 */
public enum BuyType
{
    Coin,
    Dia,
    Lottery,
    Ads,
    Cash,
}
