/*
 * Declares the calls a driver makes to a device's OpenAPI: checking its configuration, opening and
 * closing access, logging in and out, and reading device settings, file lists, address book
 * entries, job lists and journals. Most calls return an OAPIErr code and write their data into a
 * caller-supplied struct passed by ref. List results come back in structs that pair an arraySize
 * count with a fixed-capacity array; IccProfileList, for example, holds at most 20 entries.
 * getUserBoxList is the exception: it writes to an IntPtr buffer instead of a ref struct.
 * Overloads such as getDevicePermanentSetting and getFileInfo share a name and differ only in the
 * type of their output struct.
 */
using System;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    // OpenApiのインタフェースクラス
    public interface IOpenApi
    {
        /// <summary>
        /// Takes the device address directly instead of the one given to accessInit, and fills the
        /// caller's OAPIConfiguration through the ref parameter. Check the returned OAPIErr before
        /// using that output: kOAPINoErr is 0, and every other value names a failure, such as
        /// kOAPIInternetTimeout or kOAPIInternetNameNotResolved. The parameter name lpVersionInfo
        /// does not match its type, OAPIConfiguration.
        /// </summary>
        OAPIErr configurationCheck(string inIpAddress, ref OAPIConfiguration lpVersionInfo);
        // アクセス初期化
        OAPIErr accessInit(string inOapiUserName, string inOapiPassword, string inIpAddress);

        // アクセス終了
        void accessEnd();
        /// <summary>
        /// Takes no arguments and returns a string rather than an OAPIErr, which makes it the only
        /// text-returning member here. It can add detail to the bare error codes that the other
        /// calls return.
        /// </summary>
        string getErrorDetails();
        // 認証機能利用制限能力情報取得
        OAPIErr getAuthCapability(ref AuthCapability lpVersionInfo);
        // サーバ設定(中間サーバ設定)情報取得
        OAPIErr getMiddleServerSetting(string inLanguage, ref MiddleServerSetting outInfo);
        // OpenAPI ログイン
        OAPIErr login(
            // 操作者情報取得 参照：operatorInfo
            OperatorInfo inOperatorInfo,
            // ロケール言語 <標準タイプ:stdInfoStandardLocale、拡張タイプ:xStdInfoDeviceLocale のいずれかを使用する>
            //  参照：stdInfoStandardLocale、 XStdInfoDeviceLocale
            String inLanguage,
            // カスタマイズ情報取得 参照：customSetting
            CustomSetting inCustomSetting,
            // BOX情報展開フラグ 参照：boxInfoFlag
            BoxInfoFlag inBoxInfoFlag,
            // シングルサインオン利用時のBOX情報 参照：ssoForBoxInfo
            SSOForBoxInfo inSSOForBoxInfo
            );
        // OpenAPI ログアウト
        void logout();
        // シングルサインオン情報取得
        OAPIErr getSingleSignOnInfo(
            // サービス名
            string inServiceName,
            // イニシャライズトークン情報
            ref InitToken inInitToken,
            // シングルサインオン情報
            ref SingleSignOnInfo outInfo
            );
        // 機器情報取得
        OAPIErr getDeviceInfo(
            // オプション情報
            ref OptionInfo outInfo
            );
        // 機器情報取得
        OAPIErr getDeviceInfoDetail(
            ref SystemInfo outSystem
            );
        // 認証機能利用制限情報取得
        OAPIErr getDevicePermanentSetting(
            ref AuthSetting outSetting
            );
        // プリンタ機能制限情報取得
        OAPIErr getDevicePermanentSetting(
            ref Print print
            );
        // ヘッダー・フッター情報取得
        OAPIErr getDevicePermanentSetting(
            ref HeaderFooter headerFooter
            );
        /// <summary>
        /// This is the fourth getDevicePermanentSetting overload; the others take AuthSetting,
        /// Print and HeaderFooter. The compiler picks an overload from the type of the ref
        /// argument, so passing a Security variable selects this one. Because the argument is
        /// passed by ref, C# requires that variable to be definitely assigned before the call, even
        /// though the method is used to read data back. Adding another overload means adding
        /// another distinct output struct type.
        /// </summary>
        OAPIErr getDevicePermanentSetting(
            ref Security security
        );
        // プリンタ暗号化PDF情報取得
        OAPIErr getPrinterEncryptionSetting(
            // プリンタ暗号化PDF情報
            ref PrinterEncryptionSetting outInfo
            );
        // 網点マスク情報取得
        OAPIErr getFileInfo(
            // 一覧取得範囲 参照：ObtainCondition
            ref ObtainCondition inCondition,
            // 網点マスク情報一覧
            ref TintBlockList output
            );
        // スタンプ情報取得
        OAPIErr getFileInfo(
            // 一覧取得範囲 参照：ObtainCondition
            ref ObtainCondition inCondition,
            // スタンプ情報一覧
            ref StampList output
            );
        // ICCプロファイル情報取得
        OAPIErr getFileInfo(
            // 一覧取得範囲 参照：ObtainCondition
            ref ObtainCondition inCondition,
            // ICCプロファイル情報一覧
            ref IccProfileList output
            );
        // 透かし重ね合わせ情報取得
        OAPIErr getFileInfo(
            // 一覧取得範囲 参照：ObtainCondition
            ref ObtainCondition inCondition,
            // 透かし重ね合わせ情報一覧
            ref OverlayList output
            );
        // 短縮情報構成情報取得
        OAPIErr getAbbrConfiguration(
            // アドレス機能種別
            AddressKind inAddressKind,
            // 短縮情報構成情報
            ref AbbrConfiguration outInfo);
        // 短縮情報取得
        OAPIErr getAbbr(
            // 取得条件
            ref AbbrListCondition inAbbrListCondition,
            // 短縮情報一覧出力情報
            ref AbbrList pOutInfo
            );
        // ヘッダー・フッター情報取得(ドライバー情報)
        OAPIErr getDevicePermanentSettingForDriver(
            // ドライバユーザーパスワード
            string inDriverUserPassword,
            ref HeaderFooter outHeaderFooter
            );
        // 網点マスク情報取得(ドライバー情報)
        OAPIErr getFileInfoForDriver(
            // ドライバユーザーパスワード
            string inDriverUserPassword,
            // 一覧取得範囲
            ref ObtainCondition inCondition,
            ref TintBlockList outInfo
            );
        // スタンプ情報取得(ドライバー情報)
        OAPIErr getFileInfoForDriver(string inDriverUserPassword, ref ObtainCondition inCondition, ref StampList outInfo);
        // ICCプロファイル情報取得(ドライバー情報)
        OAPIErr getFileInfoForDriver(string inDriverUserPassword, ref ObtainCondition inCondition, ref IccProfileList outInfo);
        // 透かし重ね合わせ情報取得(ドライバー情報)
        OAPIErr getFileInfoForDriver(string inDriverUserPassword, ref ObtainCondition inCondition, ref OverlayList outInfo);
        // プリンタ暗号化PDF情報取得(プリンタ暗号化PDFSoftwareKitOCX用)
        OAPIErr getPrinterEncryptionSettingForDriver(
            // ドライバーユーザーパスワード
            string inDriverUserPassword,
            // プリンタ暗号化PDF情報
            ref PrinterEncryptionSetting outInfo
            );
        // リファレンスガンマ情報取得(ドライバ情報)
        OAPIErr getGammaCorrectionTableForDriver(
            // ドライバーユーザーパスワード
            string inDriverUserPassword,
            // リファレンスガンマ情報
            ref GammaCorrectionTable outInfo
            );
        // ジョブ一覧取得
        OAPIErr getJobList(
            // ジョブ一覧取得条件  参照：JobListCondition
            ref JobListCondition inJobListCondition,
            // ジョブ一覧  参照：JobList
            ref JobList outInfo
            );
        // ジョブ一覧(履歴)取得
        OAPIErr getJobList(
            // ジョブ一覧取得条件 参照：JobListCondition
            ref JobListCondition inJobListCondition,
            // ジョブ履歴一覧 参照：JobHistoryList
            ref JobHistoryList outInfo
            );
        // ジョブ通信結果一覧取得
        OAPIErr getJobJournalList(
            // ジョブ通信実績一覧取得条件 参照：JournalListCondition
            ref JournalListCondition inJournalListCondition,
            // ジョブ通信一覧情報 参照：JournalList
            ref JournalList outInfo
            );
        // ユーザボックス情報一覧取得
        OAPIErr getUserBoxList(
            // ユーザーボックス一覧取得条件
            ref BoxListCondition inBoxListCondition,
            //UserBoxList
            IntPtr outInfo);
        // MFPスリープ復帰
        void wakeUpDevice(string inIPAddress, int IPFlg);
        // アクセス初期化
        void accessWarmUp();
    }

}
