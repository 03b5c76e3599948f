/*
 * The player's count of promotion tickets for one item type.
 */
[System.Serializable]
public class SaveTicketData
{
    public int index;
    public ItemType ticketType;
    public int ObtainCount;

    public SaveTicketData(int index, ItemType ticketType, int obtainCount)
    {
        this.index = index;
        this.ticketType = ticketType;
        ObtainCount = obtainCount;
    }
}
