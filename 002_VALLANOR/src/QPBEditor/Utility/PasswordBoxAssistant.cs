using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Security;

namespace QPBEditor.Utility
{
    /// <summary>
    /// Attached properties that mirror a PasswordBox's Password into a bindable string, filtering
    /// the typed text to a fixed character class before it reaches the source.
    /// </summary>
    public static class PasswordBoxAssistant
    {
        // 소스 바인딩을 위한 DependencyProperty 정의, PasswordBoxAssistant.BoundPassword="{Binding EncryptedPassword}" 형태로 바인딩하여 사용한다.
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        /// <summary>
        /// Setting this to true hooks PasswordChanged on the box, and setting it to false unhooks
        /// it; nothing flows back to BoundPassword until it is true.
        /// </summary>
        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword", typeof(bool),
           typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        // tfs rising #2732 수정, Editor의 xaml 파일을 처음부터 호출시, bound password의 값으로 passwordBox의 password를 먼저 보여준다 -> 그래서 비밀번호가 보임
        private static readonly DependencyProperty UpdatingPassword =  DependencyProperty.RegisterAttached("UpdatingPassword", 
           typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));


        // source를 변환한다.
        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast is taken before the checks so a non-PasswordBox target simply falls through
            // to the null test below.
            PasswordBox box = d as PasswordBox;

            // d is null for some reason when a ControlTemplate is applied
            if (d == null || !GetBindPassword(d))
                return;

            if (box == null)
                return;

            // this funny little dance here ensures that we've hooked the 
            // PasswordChanged event once, and only once.
            box.PasswordChanged -= HandlePasswordChanged;

            // Unhooking first means that assigning box.Password below cannot re-enter
            // HandlePasswordChanged and write the same value back.
            string newPassword = (string)e.NewValue;

            // While the handler is pushing a value to the source, the box already holds that text,
            // so writing it again would reset the caret.
            if (!GetUpdatingPassword(box))
            {
                box.Password = newPassword;
            }

            box.PasswordChanged += HandlePasswordChanged;
        }

        // source를 변환하도록 하는 bind를 연결 해제/연결 시킨다. (destination => source)
        private static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // when the BindPassword attached property is set on a PasswordBox,
            // start listening to its PasswordChanged event

            PasswordBox box = dp as PasswordBox;

            if (box == null)
                return;

            bool wasBound = (bool)(e.OldValue);
            bool needToBind = (bool)(e.NewValue);

            if (wasBound)
            {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        // destination => source 로의 bind. => destination인 passwordBoxfmf의 password가 변경되면 source인 BoundPassword에 현재 password 값을 저장한다.
        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = sender as PasswordBox;

            if (box == null)
            {
                return;
            }

            // This flag stays true until the end of the handler, so that SetBoundPassword below
            // does not push the value back into the box.
            SetUpdatingPassword(box, true);

            string sanitized = string.Empty;
            // The length is kept from before the filtering so the caret can be shifted left by the
            // number of characters removed.
            int length = box.Password.Length;   // 원래 password의 길이
            Selection sel;

            //Password에 한글이 들어오면 원본을 그대로 보여준다.
            if((box.Password != string.Empty) && !Regex.IsMatch(box.Password, @"^[a-zA-Z0-9!-/:-@¥[-`{ -~]+$"))
            {
                // Text containing any character outside the allowed class is rejected whole, and
                // the last bound value is restored instead.
                sanitized = GetBoundPassword(box);
            }
            else
            {
                // The pattern is anchored at both ends, so it yields at most one match, which is
                // the whole password; an empty password yields none and becomes empty.
                MatchCollection ms = new Regex("^[a-zA-Z0-9!-/:-@¥[-`{ -~]+$").Matches(box.Password);
                var builder = new StringBuilder("");
                foreach (Match m in ms)
                {
                    if(m.Success)
                    {
                        builder.Append(m.ToString());
                    }
                    
                }

                sanitized = builder.ToString();
            }


            // The caret is read before Password is reassigned, because the assignment moves it.
            sel = GetSelection(box);

            // box.Password의 값을 변경하면 passwordChanged이벤트 콜백 함수가 실행됨으로 여기서 unbinding하고 binding한다.
            box.PasswordChanged -= HandlePasswordChanged;
            // Assigning the property raises PasswordChanged, so the handler is detached around
            // this line to avoid recursion.
            box.Password = sanitized;
            box.PasswordChanged += HandlePasswordChanged;

            // Example: caret at 5 in a 6-character password that is reset to 4 characters gives
            // start 5-(6-4)=3. A negative result is dropped in SetSelection.
            SetSelection(box, sel.start - (length - box.Password.Length), 0);
            SetBoundPassword(box, box.Password);
            SetUpdatingPassword(box, false);
        }

        // length 값이 필요없다. 안에서 indexOf를 이용해 검색하면 entropy의 길이가 남기 때문에 오류가 난다. 주부분을 이렇게 수정함으로써 넘어가게 된다. 
        // => password를 길이 입력하지 않고 start만 입력해서 Select(startIndex, length)함수를 이용하면 passwordBoxHelper.Password는 startIndex부터 문자열의 끝까지 선택한다는 뜻이된다.
        // => 결론, 항상 passwordHelper의 끝에 정확하게 커서가 위치하게 하기 때문에 '*'을 입력할 경우 문제가 생기지 때문에 선택을 하지 않도록 한다.
        // SetSelection() is not called during PBEditor ActiveXControl log.
        // In the SetSelection(), passwordBox.password cannot get Select method.
        private static void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            // A negative start can occur when more characters were removed than lay before the
            // caret; the caret is then left where the assignment put it.
            if (start < 0 || length < 0)
            {
                return;
            }

            // PasswordBox has no public Select method, so the non-public one is called by
            // reflection; this throws if that member cannot be found.
            passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(passwordBox, new object[] { start, length });
        }

        #region Attached Properties


        public static void SetBindPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPassword, value);
        }

        // passwordbox 소스에 비밀번호를 안 쓰고 있다면 updatingPassword의 값은 false일 것으로 제약하고 있음 why??

        private static bool GetUpdatingPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(UpdatingPassword, value);
        }

        #endregion

        // Rect 구조체를 본뜻이기는 하다 근데 이렇게 하지 않으면 beginInvoke를 실행하고 start,length 쓰고 만들어 줘야하는데
        // 그렇게 되면 말그래도 start는 커서 시작부터고 length는 커서 끝점으로 packet의 끝에 정확 하게 커서 위치 시키기가 애매하다.

        private static Selection GetSelection(PasswordBox pb)
        {
            // The caret is read through non-public Selection and _textSegments members; only the
            // first segment is used, and start and length are its offsets.
            Selection selection = new Selection();

            // passwordBox에서 사용하는 모든 텍스트의 시작 위치를 알려준다.
            object sel = pb.GetType().GetProperty("Selection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pb, null);
            object textSegment = ((IEnumerable)sel.GetType().BaseType.GetField("_textSegments", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sel)).Cast<object>().FirstOrDefault();
            object start = textSegment.GetType().GetProperty("Start", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(textSegment, null); ;
            selection.start = ((int)(start.GetType().GetProperty("Offset", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(start, null)));
            object end = textSegment.GetType().GetProperty("End", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(textSegment, null);
            // The Offset getter taken from start's type is invoked on end, which relies on both
            // positions being of the same type.
            selection.length = (((int)(start.GetType().GetProperty("Offset", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(end, null)))) - selection.start;
            return selection;
        }

        // passwordBox.Select()함수에 start으로 넘겨주는 인자값에 대한 저장가능한 구조체, length는 사용하려면 source를 더 수정해야하기에 사용하지 않음 
        private struct Selection
        {
            public int start;
            public int length;
        }
    }
}
