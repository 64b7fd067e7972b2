/*
 * Pairs an icon path with a condition; Feature.UpdateImagePaths gives each option the first
 * matching icon.
 */
using VALLANOR.V4DriverCommonLib.Model.Constraints;
using System;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
   public class ImageWithExpression
   {
       public String ImagePath { get; set; }
       public Expression Expression { get; set; }
   }
}
