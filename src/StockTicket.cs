/// <summary>
/// Holds a ticket count starting at 0. Purchases add to it and clamp at ticketLimit, so 95 plus 10
/// gives 99. isLimit compares the passed-in count, not the field.
/// </summary>
public class StockTicket
{
    public int ticket;          //チケット数
	public int ticketLimit;     //上限値

    public StockTicket()
    {
        ticket = 0;
        ticketLimit = 99;
    }

    // チケット消費
    public void ConsumeTicket()
    {
        ticket--;
    }
	
	// チケット購入
	public void PurchaseTicket(int _ticket)
	{
		ticket = ticket + _ticket;
        
        if(ticket > ticketLimit)
            ticket = ticketLimit;
	}
	
	public bool isLimit(int ticket){
		
		if(ticket > ticketLimit)
        {
            return true;
        }
		
		return false;
	}
}
