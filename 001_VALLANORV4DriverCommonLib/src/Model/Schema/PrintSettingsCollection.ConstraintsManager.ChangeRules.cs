/*
 * Builds and runs the change, hide and disabled-option rules of the print-settings constraints
 * manager. LoadChangeConstraints parses the prefix messages and the JSON-supplied change
 * constraints, then appends a fixed set of built-in rules to changeList. Each built-in rule comes
 * from CreateChangeConstraint: a condition string turned into a parse tree, plus one ChangeAction
 * that sets a property to a value when the condition is true.
 * ProcessCustomPaperTypeDisabledConstraint re-points a shared disabled-option action at each
 * custom paper type slot that matches a media type and runs the constraint for it.
 * DoHideConstraints runs every hide constraint against a collection.
 */
using VALLANOR.V4DriverCommonLib;
using VALLANOR.V4DriverCommonLib.Model.Constraints;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public partial class PrintSettingsCollection : IValueProvider
    {
        public partial class ConstraintsManager
        {
            public void LoadChangeConstraints(string uiConstraintsJSON)
            {
                // Prefix messages are parsed before the JSON rules, and the built-in rules below
                // are added to changeList only after both parse calls have returned.
                ParseChangeConstraintPrefixMessages();
                parseChangeConstraints(uiConstraintsJSON);

                // Read once per load, so every rule below that uses it has BindLeft/BindRight,
                // LeftToRight/RightToLeft or RightBottom/LeftBottom fixed when it is built; a
                // later change in reading direction only takes effect if LoadChangeConstraints
                // runs again.
                bool leftToRight = !PrintHelper.GetInstance().IsRightToLeft;

                // Change property "psk:DocumentBinding" in order to switch between "BindTop" and "BindLeft"/"BindRight" according to orientation
                Constraint newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1') && (psk:DocumentBinding == 'psk:BindLeft')", "psk:DocumentBinding", "psk:BindTop", "");
                // Each rule's result falsifies its own condition, so it cannot match again on its
                // own output. Example: Landscape, Bl4in1, BindLeft gives BindTop, and BindTop is
                // not among the landscape conditions.
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1') && (psk:DocumentBinding == 'psk:BindRight')", "psk:DocumentBinding", "psk:BindTop", "");
                changeList.Add(newConstraint);
                // Portrait reverses the landscape case: BindTop becomes BindLeft when reading left
                // to right and BindRight otherwise; BindLeft and BindRight are left alone in
                // portrait.
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1') && (psk:DocumentBinding == 'psk:BindTop')", "psk:DocumentBinding", leftToRight ? "psk:BindLeft" : "psk:BindRight", "");
                changeList.Add(newConstraint);

                // The same three binding rules as above, repeated for the duplex value 'ns0000:On'
                // instead of Bl4in1.
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'ns0000:On') && (psk:DocumentBinding == 'psk:BindLeft')", "psk:DocumentBinding", "psk:BindTop", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'ns0000:On') && (psk:DocumentBinding == 'psk:BindRight')", "psk:DocumentBinding", "psk:BindTop", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobDuplexAllDocumentsContiguously == 'ns0000:On') && (psk:DocumentBinding == 'psk:BindTop')", "psk:DocumentBinding", leftToRight ? "psk:BindLeft" : "psk:BindRight", "");
                changeList.Add(newConstraint);

                // Change property "psk:JobDuplexAllDocumentsContiguously" in order to switch between "TwoSidedShortEdge" and "TwoSidedLongEdge" according to orientation (Portrait)
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge') && (psk:DocumentBinding == 'psk:BindTop')", "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedShortEdge", "");
                // These rules read the binding and change the duplex value. The binding rules
                // above match only the Bl4in1 and On duplex values, never the TwoSided values
                // tested here, so the two groups do not match the same settings. Portrait example:
                // TwoSidedLongEdge with BindTop becomes TwoSidedShortEdge.
                changeList.Add(newConstraint);
                // Portrait with a side binding (left or right) goes the other way:
                // TwoSidedShortEdge becomes TwoSidedLongEdge.
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge') && (psk:DocumentBinding == 'psk:BindLeft')", "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedLongEdge", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge') && (psk:DocumentBinding == 'psk:BindRight')", "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedLongEdge", "");
                changeList.Add(newConstraint);

                // Change property "psk:JobDuplexAllDocumentsContiguously" in order to switch between "TwoSidedShortEdge" and "TwoSidedLongEdge" according to orientation (Landscape)
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge') && (psk:DocumentBinding == 'psk:BindTop')", "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedLongEdge", "");
                // Landscape mirrors the portrait mapping: with BindTop the duplex must be
                // TwoSidedLongEdge, and with BindLeft or BindRight it must be TwoSidedShortEdge,
                // so each rule only matches the opposite value.
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge') && (psk:DocumentBinding == 'psk:BindLeft')", "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedShortEdge", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge') && (psk:DocumentBinding == 'psk:BindRight')", "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedShortEdge", "");
                changeList.Add(newConstraint);

                // Change property "psk:PresentationDirection" in order to switch between "LeftToRight" and "RightToLeft" depending on Flow Direction (Landscape)
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:RightBottom')", "psk:PresentationDirection", leftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft", "");
                // Six rules cover every direction except LeftToRight and RightToLeft, and each
                // forces the flow-direction value. An existing LeftToRight or RightToLeft is not
                // matched, so it stays as it is even if it disagrees with the current reading
                // direction.
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:BottomRight')", "psk:PresentationDirection", leftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:LeftBottom')", "psk:PresentationDirection", leftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:BottomLeft')", "psk:PresentationDirection", leftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'ns0000:TopToBottom')", "psk:PresentationDirection", leftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Landscape') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'ns0000:BottomToTop')", "psk:PresentationDirection", leftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft", "");
                changeList.Add(newConstraint);

                // Change property "psk:PresentationDirection" to "TopToBottom" for 2-up (Portrait)
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:RightBottom')", "psk:PresentationDirection", "ns0000:TopToBottom", "");
                // Portrait 2-up maps the four corner directions plus LeftToRight and RightToLeft
                // to TopToBottom. BottomToTop is not among these conditions, so a portrait 2-up
                // BottomToTop value is left unchanged.
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:BottomRight')", "psk:PresentationDirection", "ns0000:TopToBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:LeftBottom')", "psk:PresentationDirection", "ns0000:TopToBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'psk:BottomLeft')", "psk:PresentationDirection", "ns0000:TopToBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'ns0000:LeftToRight')", "psk:PresentationDirection", "ns0000:TopToBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(PhysicalOutputOrientation == 'Portrait') && (psk:JobNUpAllDocumentsContiguously == 'ns0000:_2') && (psk:PresentationDirection == 'ns0000:RightToLeft')", "psk:PresentationDirection", "ns0000:TopToBottom", "");
                changeList.Add(newConstraint);

                // Change property "psk:PresentationDirection" in order to switch between "RightBottom" and "LeftBottom" depending on Flow Direction (any orientation)
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_4') && (psk:PresentationDirection == 'ns0000:LeftToRight')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                // For 4-up, each of the four single-axis directions becomes RightBottom when
                // reading left to right, else LeftBottom. Example: 4-up with TopToBottom and
                // right-to-left reading gives LeftBottom. Corner values such as BottomRight or
                // LeftBottom are not matched and keep their setting.
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_4') && (psk:PresentationDirection == 'ns0000:RightToLeft')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_4') && (psk:PresentationDirection == 'ns0000:TopToBottom')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_4') && (psk:PresentationDirection == 'ns0000:BottomToTop')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);

                // The same four rules as for 4-up, for 6-up; no orientation is tested, so they
                // apply in portrait and landscape alike.
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_6') && (psk:PresentationDirection == 'ns0000:LeftToRight')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_6') && (psk:PresentationDirection == 'ns0000:RightToLeft')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_6') && (psk:PresentationDirection == 'ns0000:TopToBottom')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_6') && (psk:PresentationDirection == 'ns0000:BottomToTop')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);

                // The same four rules for 9-up.
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_9') && (psk:PresentationDirection == 'ns0000:LeftToRight')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_9') && (psk:PresentationDirection == 'ns0000:RightToLeft')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_9') && (psk:PresentationDirection == 'ns0000:TopToBottom')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_9') && (psk:PresentationDirection == 'ns0000:BottomToTop')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);

                // The same four rules for 16-up. N-up values other than 2, 4, 6, 9 and 16 get no
                // direction rule here.
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_16') && (psk:PresentationDirection == 'ns0000:LeftToRight')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_16') && (psk:PresentationDirection == 'ns0000:RightToLeft')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_16') && (psk:PresentationDirection == 'ns0000:TopToBottom')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);
                newConstraint = CreateChangeConstraint("(psk:JobNUpAllDocumentsContiguously == 'ns0000:_16') && (psk:PresentationDirection == 'ns0000:BottomToTop')", "psk:PresentationDirection", leftToRight ? "psk:RightBottom" : "psk:LeftBottom", "");
                changeList.Add(newConstraint);

                // Turn job layout off unless booklet duplex is selected
                newConstraint = CreateChangeConstraint("(psk:JobDuplexAllDocumentsContiguously != 'ns0000:Bl4in1')", "ns0000:JobLayout", "ns0000:Off", "");
                changeList.Add(newConstraint);
            }

            /// <summary>
            /// Builds a rule that carries only a true-branch action, so nothing is changed when the
            /// condition evaluates false. The same list instance given to syc.MakeParseTree is
            /// stored as the constraint's FeatureValues, so whatever the parse adds to it is what
            /// the constraint records.
            /// </summary>
            private Constraint CreateChangeConstraint(string condition, string property, string value, string messageID)
            {
                Constraint newConstraint = new Constraint();
                List<FeatureValue> featureValues = new List<FeatureValue>();
                newConstraint.Condition = syc.MakeParseTree(condition, featureValues);
                newConstraint.FeatureValues = featureValues;

                newConstraint.TrueActions.Add(new ChangeAction(property, value, messageID, true));

                return newConstraint;
            }

            private void ProcessCustomPaperTypeDisabledConstraint(PrintSettingsCollection collection, string originalMediaType, PrintSettingsCollection.DisabledOptionAction disabledOptionAction, Constraint constraint, string paperTypeTray)
            {
                // The slot loop runs from 1 to QPBSupportedCustomMediaTypeNo inclusive; with a
                // count of zero or less it does nothing.
                for (int i = 1; i <= CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo; i++)
                {
                    // The option key pads the slot number to two digits, while the settings key at
                    // the next line does not. Example: i = 3 gives option "ns0000:CustomType03"
                    // and settings key "QPB_CustomPaperTypeType3".
                    string baseCustomType = string.Format("{0}{1:D2}", "ns0000:CustomType", i);
                    var customType = collection.settingsList["QPB_CustomPaperTypeType" + i.ToString()].GetCurrentValue();

                    string key = baseCustomType;
                    string key_2nd = baseCustomType + "_2nd";

                    // Calling Equals on originalMediaType requires it to be non-null, because a
                    // null receiver throws NullReferenceException. Every slot whose current type
                    // matches is processed, so duplicate custom types each trigger both runs.
                    if (originalMediaType.Equals(customType))
                    {
                        // The caller's action object is changed in place and the constraint is run
                        // once per option key. After the loop, Property and Value still hold the
                        // last matched tray and key; if no slot matched, they are not touched.
                        disabledOptionAction.Property = paperTypeTray;
                        disabledOptionAction.Value = key;
                        constraint.DoConstraint(collection, "");

                        // Each custom type also has a "_2nd" option variant, which is run through
                        // the same constraint right after the base key.
                        disabledOptionAction.Value = key_2nd;
                        constraint.DoConstraint(collection, "");
                    }
                }
            }

            /// <summary>
            /// Execute the list of constraints that work on Hide options
            /// </summary>
            public void DoHideConstraints(PrintSettingsCollection collection)
            {
                // Runs the hide constraints in list order, passing an empty string as the second
                // argument as the other DoConstraint calls here do; an empty hideSettingList
                // leaves the collection untouched.
                foreach (var constraint in this.hideSettingList)
                {
                    // Execute the action part of the constraint
                    constraint.DoConstraint(collection, "");
                }
            }
        }
    }
}
