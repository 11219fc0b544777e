namespace JewelryMaster
{
#if WINDOWS || XBOX
    /// <summary>
    /// ゲーム起動用オブジェクト
    /// </summary>
    static class Program
    {
        /// <summary>
        /// ゲームのエントリポイント
        /// </summary>
        static void Main(string[] args)
        {
            using (Game game = new Game())
            {
                game.Run();
            }
        }
    }
#endif
}
