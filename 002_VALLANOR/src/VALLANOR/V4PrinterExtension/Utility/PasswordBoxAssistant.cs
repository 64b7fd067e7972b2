using VALLANOR.V4DriverCommonLib.Model.Schema;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;


namespace VALLANOR.V4PrinterExtension.Utility
{
  /// <summary>
  /// These attached properties let a PasswordBox take part in two-way binding, because
  /// PasswordBox.Password is not a dependency property. BindPassword switches the sync on, and
  /// BoundPassword carries the value.
  /// </summary>
  public static class PasswordBoxAssistant
  {
    public static readonly DependencyProperty BoundPassword =
    DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant),
      new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

    public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached(
    "BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

    /// <summary>
    /// This flag is set while a change typed by the user is being pushed into BoundPassword, so
    /// that OnBoundPasswordChanged does not write the same value back into the box.
    /// </summary>
    private static readonly DependencyProperty UpdatingPassword =
    DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));

    /// <summary>
    /// This field is static and shared by every PasswordBox. A box whose DataContext is not a
    /// CustomValueSetting gets no pattern.
    /// </summary>
    static string _regex;

    private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var box = d as PasswordBox;

      // only handle this event when the property is attached to a PasswordBox
      // and when the BindPassword attached property has been set to true
      if (box == null || !GetBindPassword(d))
      {
        return;
      }

      // avoid recursive updating by ignoring the box's changed event
      box.PasswordChanged -= HandlePasswordChanged;

      var newPassword = (string)e.NewValue;

      // When the change came from the box itself, its Password already holds the value. Assigning
      // it again would reset the caret.
      if (!GetUpdatingPassword(box))
      {
        box.Password = newPassword;
      }

      // update the handler to handle future changes to the password
      box.PasswordChanged += HandlePasswordChanged;
    }

    private static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      // when the BindPassword attached property is set on a PasswordBox,
      // start listening to its PasswordChanged event

      var box = dp as PasswordBox;

      if (box == null)
      {
        return;
      }

      // Detaching before attaching means that setting BindPassword to true twice still leaves only
      // one handler attached.
      var wasBound = (bool)(e.OldValue);
      var needToBind = (bool)(e.NewValue);

      if (wasBound)
      {
        box.PasswordChanged -= HandlePasswordChanged;
      }

      if (needToBind)
      {
        box.PasswordChanged += HandlePasswordChanged;
      }
    }

    private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
    {
      var box = sender as PasswordBox;
      try
      {
        // If the cast yields null, no pattern applies to this box.
        var setting = box.DataContext as CustomValueSetting;
        _regex = setting != null ? setting.Regex : null;
      }
      catch { }

      // set a flag to indicate that we're updating the password
      SetUpdatingPassword(box, true);
      if (!string.IsNullOrEmpty(_regex))
      {
        // This filters the input by keeping only the text the pattern matches and dropping
        // everything else. For example, with the pattern [0-9] and the input "1a2", the password
        // becomes "12".
        Regex passwordPattern = new Regex(_regex);
        var matches = passwordPattern.Matches(box.Password);

        var oldLength = box.Password.Length;

        StringBuilder updatedString = new StringBuilder();
        foreach (Match match in matches)
        {
          if (match.Success)
            updatedString.Append(match.ToString());
        }

        var selection = GetSelection(box);
        
        // logic to update password
        box.PasswordChanged -= HandlePasswordChanged;
        box.Password = updatedString.ToString();
        box.PasswordChanged += HandlePasswordChanged;

        // The caret moves back by the number of characters removed. In the example above,
        // oldLength is 3 and the new length is 2, so a caret at 3 ends at 2. The length argument
        // is 0, so any selection collapses.
        SetSelection(box, selection.start - (oldLength - box.Password.Length), 0);
      }

      // push the new password into the BoundPassword property
      SetBoundPassword(box, box.Password);
      SetUpdatingPassword(box, false);
    }

    private static void SetSelection(PasswordBox passwordBox, int start, int length)
    {
      // PasswordBox has no public Select method, so a non-public one is invoked through
      // reflection. If the framework lacks that method, this throws.
      passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(passwordBox, new object[] { start, length });
    }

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

    private static bool GetUpdatingPassword(DependencyObject dp)
    {
      return (bool)dp.GetValue(UpdatingPassword);
    }

    private static void SetUpdatingPassword(DependencyObject dp, bool value)
    {
      dp.SetValue(UpdatingPassword, value);
    }

    private struct Selection
    {
      public int start;
      public int length;
    }

    private static Selection GetSelection(PasswordBox pb)
    {
      Selection s = new Selection();

      // The selection is read through non-public framework members using reflection. Renaming any
      // of them, or having no segment, makes this throw.
      object selection = pb.GetType().GetProperty("Selection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pb, null);

      IEnumerable segments = (IEnumerable)selection.GetType().BaseType.GetField("_textSegments", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(selection);
      var segment = segments.Cast<object>().FirstOrDefault();

      object start = segment.GetType().GetProperty("Start", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(segment, null);
      s.start = (int)start.GetType().GetProperty("Offset", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(start, null);

      object end = segment.GetType().GetProperty("End", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(segment, null);
      // Only the start position's type is used to look up Offset, and that lookup is then applied
      // to the end position, so both positions are assumed to share a type.
      s.length = (int)start.GetType().GetProperty("Offset", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(end, null) - s.start;

      return s;
    }
  }
}
