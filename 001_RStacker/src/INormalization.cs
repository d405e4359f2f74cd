namespace com.bridenia.RStacker
{
    /// <summary>
    /// 信号正規化処理インターフェース
    /// </summary>
    internal interface INormalization
    {
        /// <summary>
        /// 入力画像を正規化して出力画像を得る。
        /// </summary>
        /// <param name="inArray">画像データ</param>
        /// <param name="width">画像の幅</param>
        /// <param name="height">画像の高さ</param>
        double[] Normalize(uint[] inArray, int width, int height, double param);
    }
}
