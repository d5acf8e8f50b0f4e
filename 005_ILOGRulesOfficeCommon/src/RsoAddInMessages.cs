#region Using directives

using System.Globalization;
using ILOG.Rules.Utilities;

#endregion

namespace ILOG.Rules.Office.Common
{
   /// <summary>
   /// Provides access to the add-in messages.
   /// </summary>
   public static class RsoAddInMessages
   {
      /// <summary>
      /// Created lazily by Provider with double-checked locking.
      /// </summary>
      private static ResourceProvider _provider;

       /// <summary>
       /// Gets the resource provider.
       /// </summary>
       public static ResourceProvider Provider
       {
           get
           {
               if (_provider == null)
               {
                   var type = typeof (RsoAddInMessages);
                   // Locks on the type object and checks null again so that only one provider is
                   // ever stored.
                   lock (type)
                   {
                       if (_provider == null)
                       {
                           // The resources are found under the class's full name in its own
                           // assembly.
                           string fullName = type.FullName;
                           _provider = new ResourceProvider(fullName, type.Assembly);
                       }
                   }
               }
               return _provider;
           }
       }

       /// <summary>
       /// Retrieves a given message.
       /// </summary>
       /// <param name="name">the message name</param>
       /// <returns>the message text</returns>
       public static string GetString(string name)
      {
         return Provider.GetString(name);
      }

      /// <summary>
      /// Retrieves a given formatted message.
      /// </summary>
      /// <param name="name">the message name</param>
      /// <param name="args">the format arguments</param>
      /// <returns>the message text</returns>
      public static string GetString(string name, params object[] args)
      {
         return Provider.GetString(name, args);
      }

      /// <summary>
      /// Retrieves a given formatted message for a given culture.
      /// </summary>
      /// <param name="culture">the culture</param>
      /// <param name="name">the message name</param>
      /// <param name="args">the format arguments</param>
      /// <returns>the message text</returns>
      public static string GetString(CultureInfo culture, string name, params object[] args)
      {
          return Provider.GetString(culture, name, args);
      }
   }
}
