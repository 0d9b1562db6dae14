/*
 * Holds a token string alongside a flag telling whether it has expired.
 */
namespace CALRIBEX.LANVARO.Service
{
  
    public class TokenData
    {
        public string Token { get; set; }
        public bool IsExpired { get; set; }
    }
}
