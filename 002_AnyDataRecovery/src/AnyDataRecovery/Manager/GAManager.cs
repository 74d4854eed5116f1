/*
 * Sends analytics events from a background queue. GetInstance lazily creates a single instance
 * with double-checked locking; its constructor reads registration state, builds a custom-dimension
 * suffix from the assembly version and registered flag, and starts a task that sends one queued
 * message per pass through IWebLogService, waiting up to 500 ms when the queue is empty.
 * SendGAReport only enqueues, and Disposed cancels the loop.
 */
using AnyDataRecovery.Service;
using AppService;
using AppService.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AnyDataRecovery.Manager
{
    public class GAMessage
    {
        public GACategory Category { get; set; }
        public GAction Action { get; set; }
        public string Label { get; set; }
    }

    public class GAManager
    {
        private static readonly object _lock = new object();

        private static GAManager _manager;
        public static GAManager GetInstance()
        {
            
            if (_manager == null)
            {
                lock (_lock)
                {
                    if (_manager == null)
                    {
                        _manager = new GAManager();
                    }
                }
            }
            
            return _manager;
        }

        private IRegisterService regService;
        private IWebLogService weblogService;
        private Queue<GAMessage> messageQueue;
        private Task gaTask;
        private CancellationTokenSource tokenSource;
        private string version = string.Empty;
        private string dimension = string.Empty;

        private bool isTrial = true;

        private GAManager()
        {
            regService = IoC.Get<IRegisterService>();
            isTrial = !(regService.IsRegisted());
            regService.CheckRegisterEvent += delegate (object p, DllWrapper.Register.RegisterResult q)
            {
                isTrial = q == DllWrapper.Register.RegisterResult.CheckRegisterSuccess ? false : true;

                // Example: version 1.2.3 on a registered copy gives "&cd1=1.2.3&cd2=1"; a trial
                // copy gives cd2=0.
                dimension = string.Format("&cd1={0}&cd2={1}", version, Convert.ToInt32(!isTrial));
            };

            // ToString(3) keeps major, minor and build, such as 1.2.3.
            version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            dimension = string.Format("&cd1={0}&cd2={1}", version, Convert.ToInt32(!isTrial));

            messageQueue = new Queue<GAMessage>();

            tokenSource = new CancellationTokenSource();

            gaTask = Task.Factory.StartNew(() =>
            {
                weblogService = IoC.Get<IWebLogService>();
                while (!tokenSource.IsCancellationRequested)
                {
                    if (weblogService != null && messageQueue.Count > 0)
                    {
                        var msg = messageQueue.Dequeue();
                        // The action name is sent with its category name and underscore removed,
                        // so an action named Cat_Start under category Cat is sent as Start.
                        string actionStr = Enum.GetName(typeof(GAction), msg.Action);
                        string categoryStr = Enum.GetName(typeof(GACategory), msg.Category);
                        weblogService.SendGAReport("UA-000000000-0", AppService.AppService.AppConfig.Name, version,
                            Enum.GetName(typeof(GACategory), msg.Category), actionStr.Replace(categoryStr + "_", ""), msg.Label, dimension);
                    }
                    else
                    {
                        // Idle pause of up to 500 ms before the queue is checked again.
                        gaTask.Wait(500);
                    }
                }
            }, tokenSource.Token);
        }

        public void SendGAReport(GACategory category, GAction action, string label = "")
        {

            if (messageQueue != null)
            {
                messageQueue.Enqueue(new GAMessage { Category = category, Action = action, Label = label });
            }
        }

        /// <summary>
        /// Only requests cancellation; the loop exits at its next check of the token, after any
        /// send in progress.
        /// </summary>
        public void Disposed()
        {
            tokenSource.Cancel();
        }
    }
}
