// The maker's small common library, written here with only the members that this program uses.
namespace ixrenix_comman_api
{
    public class Product
    {
        public string pd_title { get; set; }
    }

    public class Lisense
    {
    }
}
