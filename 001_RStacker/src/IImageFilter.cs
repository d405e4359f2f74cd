namespace com.bridenia.RStacker
{
    /// <summary>
    /// 画像フィルタリング処理のインターフェース
    /// </summary>
    internal interface IImageFilter
    {
        /// <summary>
        /// 画像フィルタ類を適用する
        /// </summary>
        /// <param name="inUintArray_">入出力画像データ</param>
        /// <param name="width_">画像の幅</param>
        /// <param name="height_">画像の高さ</param>
        /// <param name="cfaPattern_">カラーフィルタアレイパターン</param>
        /// <param name="cfaPatternDimHeight_">パターンの高さ</param>
        /// <param name="cfaPatternDimWidth_">パターンの幅</param>
        /// <param name="param_">パラメータ</param>
        /// <returns>出力(フィルタリング済み)画像</returns>
        uint[] ApplyFilter(uint[] inUintArray_, int width_, int height_, byte[] cfaPattern_, int cfaPatternDimHeight_, int cfaPatternDimWidth_, uint param_);
    }
}
