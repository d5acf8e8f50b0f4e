/*
 * Carries status from synchronization work to whoever listens. Message, Question, Progressing and
 * ModifyingProgressionRange each wrap their arguments in an event-args object and raise the
 * matching event only when a handler is attached. The two progress methods also send a formatted
 * text line through MessageEvent, so a single MessageEvent listener sees every kind of report.
 * Event handlers run synchronously, so a handler answering a Question can set IsYes and the caller
 * can read it as soon as Question returns.
 */
using System;
using System.Globalization;


namespace ILOG.Rules.TeamServer.Synchronization
{
   /// <summary>
   /// Message notification structure.
   /// </summary>
   public sealed class MessageEventArgs : EventArgs
   {
      public MessageEventArgs(Notification.MessageLevel level,
                              string message)
      {
         this.MessageLevel = level;
         this.Message = message;
      }

      public Notification.MessageLevel MessageLevel { get; private set; }
      public string Message { get; private set; }
      /// <summary>
      /// Only Question sets this, after construction; every other message leaves it null.
      /// </summary>
      public string Caption { get; set; }
   }

   /// <summary>
   /// Carries one progress step as passed to Progressing, including a null message.
   /// </summary>
   public sealed class ProgressionEventArgs : EventArgs
   {
      private readonly int _increment;
      private readonly string _message;

      public ProgressionEventArgs(int increment,
                                  string message)
      {
         _increment = increment;
         _message = message;
      }

      public int Increment
      {
         get
         {
            return _increment;
         }
      }

      public string Message
      {
         get
         {
            return _message;
         }
      }
   }

   /// <summary>
   /// Carries a new progress range and the flag from ModifyingProgressionRange unchanged.
   /// </summary>
   public sealed class ProgressionRangeEventArgs : EventArgs
   {
      private readonly int _range;
      private readonly bool _initializeWithMaximum;


      public ProgressionRangeEventArgs(int range,
                                       bool initializeWithMaximum)
      {
         _range = range;
         _initializeWithMaximum = initializeWithMaximum;
      }

      public int Range
      {
         get
         {
            return _range;
         }
      }

      public bool InitializeWithMaximum
      {
         get
         {
            return _initializeWithMaximum;
         }
      }
   }

   /// <summary>
   /// Ruleset deployment notification.
   /// </summary>
   public class Notification
   {
      /// <summary>
      /// Types of message level.
      /// </summary>
      public enum MessageLevel
      {
         Information,
         Warning,
         Error,
         Question,
         Action,
         Progression,
         ProgressionRange
      };

      public event EventHandler<MessageEventArgs> MessageEvent;
      public event EventHandler<ProgressionEventArgs> ProgressionEvent;
      public event EventHandler<ProgressionRangeEventArgs> ProgressionRangeEvent;

      /// <summary>
      /// The window that owns what is shown for these messages, or null.
      /// </summary>
      public System.Windows.Forms.IWin32Window Owner { get; set; }

      public void Message(MessageLevel level,
                          string messageText)
      {
         // With no handler attached, the message is dropped silently rather than throwing.
         if (MessageEvent != null)
         {
            MessageEventArgs args = new MessageEventArgs(level,
                                                         messageText);
            MessageEvent(this, args);
         }
      }

      public void Question(string messageText, string messageTitle)
      {
         if (MessageEvent != null)
         {
            MessageEventArgs args = new MessageEventArgs(MessageLevel.Question,
                                                         messageText);
            // The title travels in Caption because the constructor only accepts level and text.
            args.Caption = messageTitle;

            MessageEvent(this, args);
         }
      }

      public void Progressing(int increment,
                              string message)
      {
         if (ProgressionEvent != null)
         {
            ProgressionEventArgs args = new ProgressionEventArgs(increment,
                                                                 message);
            ProgressionEvent(this, args);
         }
         // A null message still raises ProgressionEvent but writes no text line. For example,
         // increment 5 with "Copying" sends the Notification.Progression pattern formatted with 5
         // and "Copying".
         if (message != null)
         {
            Message(MessageLevel.Progression,
                    string.Format(CultureInfo.CurrentCulture,
                                  TeamServerSynchronizationResources.GetString("Notification.Progression"),
                                  increment, message));
         }
      }

      public void ModifyingProgressionRange(int range, bool initializeWithMaximum)
      {
         if (ProgressionRangeEvent != null)
         {
            ProgressionRangeEventArgs args = new ProgressionRangeEventArgs(range, initializeWithMaximum);
            ProgressionRangeEvent(this, args);
         }
         // Unlike Progressing, the text line is sent whether or not a ProgressionRangeEvent
         // handler exists.
         Message(MessageLevel.ProgressionRange,
                 string.Format(CultureInfo.CurrentCulture,
                               TeamServerSynchronizationResources.GetString("Notification.ProgressionRange"),
                               range));
      }

      /// <summary>
      /// Gets or sets a boolean value that indicates if the answer to the notification is [Yes]
      /// or [No].
      /// </summary>
      /// <value>If Yes is the anwsers, <c>true</c> else <c>false</c>.</value>
      public bool IsYes
      {
         // Nothing here resets this value, so an answer from an earlier question stays in place
         // until a handler sets it again.
         get;
         set;
      }
   }
}
