namespace graph
{
    public partial class Graphdetails 
    {
        
    }
}
