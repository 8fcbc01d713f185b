/*
 * Shared helpers reached through the static Api instance. They cover the reversible encoding used
 * for every request and reply field, fixed device and app identifiers, and a popup that shows a
 * message for a numeric code. They also cover lesson unlock flags and phone number validation.
 * Encoding XORs UTF-8 bytes with a repeating key and wraps the result in Base64; decoding reverses
 * both steps. The key gains a month-and-year suffix in Awake, so Api must have woken before
 * anything is encoded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Text.RegularExpressions;
using AC;
using I2.Loc;


public class Common : MonoBehaviour
{
    /// <summary>
    /// Set by the first Common to wake; later instances leave it alone and keep a key without the
    /// suffix.
    /// </summary>
    static public Common Api;
    public GameObject txtError;
    public Interaction onMenuWarning;
    string _keyXor = "XOR_KEY_PLACEHOLDER";
    
    void Awake()
    {
        if (Api == null)
        {
            Api = this;
            // Appends the current month and four-digit year in MMyyyy form, so the key changes
            // every month. Text encoded under one month's key does not decode back to the same
            // text with another month's key.
            _keyXor = _keyXor + DateTime.Today.ToString("MMyyyy");
        }
    }

    public string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
    public string GetDeviceType()
    {
        return "4";
    }
    public string GetPublisher()
    {
        return "2";
    }
    public string GetAppVersion()
    {
        return "5.0";
    }
    /// <summary>
    /// Output is Base64 text, so it fits in a form field. The input must be non-null for
    /// Encoding.UTF8.GetBytes.
    /// </summary>
    public string EncodeXor(string text)
    {
        return encrypt(text, _keyXor);
    }

    /// <summary>
    /// The input must be valid Base64; otherwise Convert.FromBase64String throws FormatException.
    /// </summary>
    public string DecodeXor(string cipherText)
    {
        return decrypt(cipherText, _keyXor);
    }

    /// <summary>
    /// Works in place on the UTF-8 bytes. Byte x uses key byte x mod key length, so a 3-byte key
    /// reuses its first byte at index 3. Example: plain byte 0x41 with key byte 0x03 becomes 0x42.
    /// XOR is its own inverse, so decrypt with the same key restores the original bytes.
    /// </summary>
    string encrypt(string plainText, string key)
    {
        byte[] bPlain = System.Text.Encoding.UTF8.GetBytes(plainText);
        byte[] bKey = System.Text.Encoding.UTF8.GetBytes(key);
        int x = 0;
        int y = 0;
        while (x < bPlain.Length)
        {
            bPlain[x] = (byte)(bPlain[x] ^ bKey[y]); // (XOR)
            x = x + 1;
            y = (y + 1) % bKey.Length; //(períodical KEY)
        }
        return Convert.ToBase64String(bPlain);
    }

    string decrypt(string plainTextString, string secretKey)
    {
        // Removes the Base64 wrapping first, then applies the same periodic XOR as encrypt. The
        // bytes are read back as UTF-8, so a wrong key gives garbled text rather than an
        // exception.
        byte[] bText = Convert.FromBase64String(plainTextString);
        byte[] bKey = System.Text.Encoding.UTF8.GetBytes(secretKey);
        int x = 0;
        int y = 0;
        while (x < bText.Length)
        {
            bText[x] = (byte)(bText[x] ^ bKey[y]);//(XOR)
            x = x + 1;
            y = (y + 1) % bKey.Length; //(períodical KEY)
        }
        return System.Text.Encoding.UTF8.GetString(bText);
    }

    /// <summary>
    /// Sets the popup text for error and then shows it. Codes 0 to 38 and 99 to 103 have their own
    /// text; any other code, for example 42, shows a generic message with the number appended.
    /// APIManager uses code 0 for timeouts and transport errors.
    /// </summary>
    public void OnServerPopup(int error)
    {

        // txtError must carry a Text component; it is looked up with GetComponent in every branch.
        switch (error)
        {
            case 0:
                txtError.GetComponent<Text>().text = "Đã xẩy ra lỗi trong quá trình xử lý \n Mã 0";
                break;
            case 1:
                txtError.GetComponent<Text>().text = "Kích hoạt thành công";
                break;
            case 2:
                txtError.GetComponent<Text>().text = "Kích hoạt lại thành công";
                break;
            case 3:
                txtError.GetComponent<Text>().text = "Bạn vui lòng nhập đầy đủ thông tin";
                break;
            case 4:
                txtError.GetComponent<Text>().text = "Vui Lòng Chọn Sản Phẩm";
                break;
            case 5:
                txtError.GetComponent<Text>().text = "Vui lòng nhập số điện thoại";
                break;
            case 6:
                txtError.GetComponent<Text>().text = "Vui Lòng Chọn Nhà Mạng";
                break;
            case 7:
                txtError.GetComponent<Text>().text = "Vui Lòng Nhập Số Sêri";
                break;
            case 8:
                txtError.GetComponent<Text>().text = "Vui Lòng Nhập Mã Thẻ Cào";
                break;
            case 9:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 9";
                break;
            case 10:
                txtError.GetComponent<Text>().text = "Bạn đã mua bài học này \n Mã 10";
                break;
            case 11:
                txtError.GetComponent<Text>().text = "Giá trị thẻ nạp nhỏ hơn giá sản phẩm";
                break;
            case 12:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 12";
                break;
            case 13:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 13";
                break;
            case 14:
                txtError.GetComponent<Text>().text = "Thẻ cào điện thoại đã được Sử Dụng";
                break;
            case 15:
                txtError.GetComponent<Text>().text = "Thẻ cào điện thoại bị Khóa";
                break;
            case 16:
                txtError.GetComponent<Text>().text = "Thẻ cào điện thoại hết hạn Sử Dụng";
                break;
            case 17:
                txtError.GetComponent<Text>().text = "Thẻ cào điện thoại chưa được kích hoạt hoặc không tồn tại";
                break;
            case 18:
                txtError.GetComponent<Text>().text = "Mã thẻ cào điện thoại sai định dạng";
                break;
            case 19:
                txtError.GetComponent<Text>().text = "Số Sêri sai";
                break;
            case 20:
                txtError.GetComponent<Text>().text = "Thẻ cào điện thoại không tồn tại";
                break;
            case 21:
                txtError.GetComponent<Text>().text = "Thẻ cào điện thoại không sử dụng được";
                break;
            case 22:
                txtError.GetComponent<Text>().text = "Số lần thử (nhập sai liên tiếp) vượt quá giới hạn cho phép";
                break;
            case 23:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 23";
                break;
            case 24:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 24";
                break;
            case 25:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 25";
                break;
            case 26:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 26";
                break;
            case 27:
                txtError.GetComponent<Text>().text = "Vui lòng nhập mã kích hoạt";
                break;
            case 28:
                txtError.GetComponent<Text>().text = "Thiết bị đã được kích hoạt \n Mã 28";
                break;
            case 29:
                txtError.GetComponent<Text>().text = "Mã kích hoạt không tồn tại";
                break;
            case 30:
                txtError.GetComponent<Text>().text = "Vượt quá số lượng thiết bị được kích hoạt cho phép";
                break;
            case 31:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 31";
                break;
            case 32:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 32";
                break;
            case 33:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 33";
                break;
            case 34:
                txtError.GetComponent<Text>().text = "Không được dùng mã kích hoạt này cho 2 máy tính " ;
                break;
            case 35:
                txtError.GetComponent<Text>().text = "Không được dùng mã kích hoạt này cho 2 thiết bị di động" ;
                break;
            case 36:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 36";
                break;
            case 37:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 37";
                break;
            case 38:
                txtError.GetComponent<Text>().text = "Đã xãy ra lỗi trong quá trình xử lý \n Mã 38";
                break;
            case 99:
                txtError.GetComponent<Text>().text = "Xin vui lòng nhập đúng số điện thoại";
                break;
            case 100:
                txtError.GetComponent<Text>().text = "GỬI YÊU CẦU THÀNH CÔNG";
                break;
            case 101:
                txtError.GetComponent<Text>().text = "GỬI YÊU CẦU THẤT BẠI";
                break;
            case 102:
                txtError.GetComponent<Text>().text = "BẠN ĐÃ TRẢ LỜI SAI";
                break;
            case 103:
                txtError.GetComponent<Text>().text = "CHỨC NĂNG HIỆN ĐANG TẠM KHÓA";
                break;
            default:
                txtError.GetComponent<Text>().text = "LỖI KHÔNG XÁC ĐỊNH \n"+error;
                break;

        }
       
        // Played after the text is set, whatever the code.
        onMenuWarning.Interact();
    }

    /// <summary>
    /// Same display path as OnServerPopup, but with text supplied by the caller.
    /// </summary>
    public void ShowResult(string result)
    {
        txtError.GetComponent<Text>().text = result;
        onMenuWarning.Interact();
    }

    public void OnlinePaymentPopup(string url)
    {
        // Opens url through Application.OpenURL rather than showing anything inside the app.
        Application.OpenURL(url);
    }

    /// <summary>
    /// Maps lesson numbers 1 to 12 onto global boolean variable IDs that are not in sequence. For
    /// example, lesson 7 sets variable 9 and lesson 4 sets 34. Any other lesson number changes
    /// nothing.
    /// </summary>
    public void SetVariableLesson(int lesson, bool active)
    {
        switch (lesson)
        {
                case 1 :
                GlobalVariables.SetBooleanValue(23,active);
                break;
                case 2:
                GlobalVariables.SetBooleanValue(24, active);
                break;
                case 3:
                GlobalVariables.SetBooleanValue(25, active);
                break;
                case 4:
                GlobalVariables.SetBooleanValue(34, active);
                break;
                case 5:
                GlobalVariables.SetBooleanValue(35, active);
                break;
                case 6:
                GlobalVariables.SetBooleanValue(36, active);
                break;
                case 7:
                GlobalVariables.SetBooleanValue(9, active);
                break;
                case 8:
                GlobalVariables.SetBooleanValue(10, active);
                break;
                case 9:
                GlobalVariables.SetBooleanValue(12, active);
                break;
                case 10:
                GlobalVariables.SetBooleanValue(30, active);
                break;
               case 11:
                GlobalVariables.SetBooleanValue(38, active);
                break;
               case 12:
                GlobalVariables.SetBooleanValue(39, active);
                break;
        }
    }

    public bool IsValidMobile(string mobile)
    {
        if (string.IsNullOrEmpty(mobile))
        {
            Debug.Log("sdt isnull");
            return false;
        }
        // Trim affects only the local copy used for matching; the caller's string is unchanged.
        mobile = mobile.Trim();
        // Requires a leading 0 followed by 9 to 11 digits, 10 to 12 characters in all: 0123456789
        // passes, while 123456789 fails for lacking the 0. In .NET, \d also matches other Unicode
        // decimal digits.
        var regex = new Regex(@"^[0]\d{9,11}$");
        var match = regex.Match(mobile);
        if (!match.Success)
        {
            Debug.Log("sdt false");
            return false;
        }
        Debug.Log("sdt true");
        return true;
    }
}
