namespace TELRELIN.Network.Protocols.GameClient.BillingServer
{
    /// <summary>Store purchases for the server to verify and credit: index i of each array is one purchase.</summary>
    public class C2M_InAppBilling : ProtocolBase
    {
        public C2M_InAppBilling() { ID = ProtocolID.C2M_InAppBilling; }

        public string[] pJsons = new string[0];
        public string[] pSignatures = new string[0];
        public string[] pProducts = new string[0];
        public string[] pTokens = new string[0];
    }
}
