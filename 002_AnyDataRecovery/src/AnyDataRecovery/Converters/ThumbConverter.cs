/*
 * Supplies images for a WPF multi-binding whose first value is a DiskFile and whose second is the
 * Image being bound. It chooses between a stock folder or extension icon, a cached thumbnail, and
 * a thumbnail that must first be read from the recovered file. When nothing is ready, Convert
 * returns null, starts loading under the file's LockOpDB handle, and queues the Image in a shared
 * pending table that a static background task drains on the Image's dispatcher. Images not yet
 * loaded are left out of that drain and are handled on their first mouse entry. Thumbnail requests
 * also pause the decoder through GSFileDecoder at most once per second; a watcher thread resumes
 * it after two quiet seconds and then wakes the background task.
 */
namespace AnyDataRecovery.Converters
{
  using AnyDataRecovery.Helper;
  using DataRecoveryParser.Helper;
  using DataRecoveryParser.Models;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Data;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using System.Windows.Threading;
  using Svg;
  using CYSAREX.Media;
  using VM;
  using DataRecoveryParser;

  public partial class ThumbConverter : IMultiValueConverter
  {

    #region Fields (7)

    /// <summary>
    /// Folder icons keyed by folder type. Convert consults this table only while it holds entries,
    /// so after Clear, folders fall through to the thumbnail path.
    /// </summary>
    private static readonly Dictionary<FolderType, ImageSource> DefaultFolderIcons;
    /// <summary>
    /// Extension icons, matched case-insensitively. Keys ending in zzz are looked up by Convert as
    /// a lowercased extension plus that suffix.
    /// </summary>
    private static readonly Dictionary<string, ImageSource> DefaultIcons;
    /// <summary>
    /// Icons used only on the Android path, also matched case-insensitively; a missing key makes
    /// that path return null.
    /// </summary>
    private static readonly Dictionary<string, ImageSource> DefaultLinuxIcons;
    /// <summary>
    /// Auto-reset, so each Set releases the background loop from exactly one WaitOne.
    /// </summary>
    private static readonly AutoResetEvent thumbnailSignal;
    /// <summary>
    /// Images waiting for a source update, keyed by the file size cast to int. Two files of equal
    /// size share one slot, and the later one replaces the earlier.
    /// </summary>
    private static readonly SafeDictionary<int, Tuple<Image, DiskFile>> lst;

    private bool allowpreview = false;
    /// <summary>
    /// Tick stamp of the last quick scroll; the background loop holds back updates until this stamp
    /// is more than 1500 ticks old.
    /// </summary>
    private static long qsTimeStamp;
    private static ScrollBar sp;
    /// <summary>
    /// Tick stamp of the last time Convert paused the decoder, used to pause at most once per
    /// second.
    /// </summary>
    private static long timestamp;

    #endregion Fields

    #region Constructors (2)

    /// <summary>
    /// Resource lookups use as DrawingImage, so a missing or differently typed resource leaves null
    /// under its key. Application.Current must exist when the class is first touched.
    /// </summary>
    static ThumbConverter()
    {
      DefaultFolderIcons = new Dictionary<FolderType, ImageSource>
      {
        {FolderType.Root, Application.Current.Resources["DefaultFolderIcon"] as DrawingImage},
        {FolderType.Desktop, Application.Current.Resources["DesktopIcon"] as DrawingImage},
        {FolderType.Document, Application.Current.Resources["DocumentFolderIcon"] as DrawingImage},
        {FolderType.Picture, Application.Current.Resources["PictureFolder"] as DrawingImage},
        {FolderType.Video, Application.Current.Resources["VideoFolder"] as DrawingImage},
        {FolderType.Music, Application.Current.Resources["MusicFolder"] as DrawingImage},
        {FolderType.User, Application.Current.Resources["UserFolder"] as DrawingImage},
        {FolderType.Library, Application.Current.Resources["LibraryICON"] as DrawingImage}
      };

      DefaultIcons = new Dictionary<string, ImageSource>(StringComparer.OrdinalIgnoreCase)
      {
        {"mp3", Application.Current.Resources["ResourceIconAudio"] as DrawingImage},
        {"wav", Application.Current.Resources["ResourceIconAudio"] as DrawingImage},
        {"m4p", Application.Current.Resources["ResourceIconAudio"] as DrawingImage},
        {"crw", Application.Current.Resources["ResourceIconRAW"] as DrawingImage},
        {"cr2zzz", Application.Current.Resources["ResourceIconRAW"] as DrawingImage},
        {"nefzzz", Application.Current.Resources["ResourceIconRAW"] as DrawingImage},
        {"orf", Application.Current.Resources["ResourceIconRAW"] as DrawingImage},
        {"raf", Application.Current.Resources["ResourceIconRAW"] as DrawingImage},
        {"odx", Application.Current.Resources["ResourceIconVideo"] as DrawingImage},
        {"Dump", Application.Current.Resources["DumpIcon"] as DrawingImage}
      };

      DefaultLinuxIcons = new Dictionary<string, ImageSource>(StringComparer.OrdinalIgnoreCase);

      thumbnailSignal = new AutoResetEvent(false);
      lst = new SafeDictionary<int, Tuple<Image, DiskFile>>();
      qsTimeStamp = 0;
      sp = null;
      timestamp = 0;

      // Long-running loop: it takes every pending Image whose BindingGroup is non-null, drops them
      // from the table and updates each on the UI thread, 5 ms apart; otherwise it blocks until
      // thumbnailSignal is set. Exceptions are swallowed so the loop keeps running.
      Task.Factory.StartNew(() =>
      {
        // ReSharper disable EmptyGeneralCatchClause
        while (true)
          try
          {
            // The BindingGroup is read on the Image's own dispatcher. Unloaded images have their
            // BindingGroup cleared by ScheduleImageUpdate, so this filter leaves them in the
            // table.
            var p = lst.FindAll(o => o.Value.Item1.Dispatcher.Invoke(() => o.Value.Item1.BindingGroup != null));

            foreach (var i in p)
              lst.Remove(i.Key);

            // DateTime ticks are 100 ns, so the 1500 compared below is 0.15 ms.
            var diff = DateTime.Now.Ticks - (long) Interlocked.Read(ref qsTimeStamp);

            // Entries already removed above are not put back when this test fails; the loop then
            // waits for the next signal.
            if (p.Count > 0 && diff > 1500)
              foreach (var kv in p)
              {
                try
                {
                  var image = kv.Value.Item1;
                  var file = kv.Value.Item2;
                  image.Dispatcher.Invoke(() => ThumbConverter.UpdateImageSource(image, file), DispatcherPriority.Render);
                }
                catch
                {
                }

                // Spaces out the dispatcher calls so the UI thread is not flooded.
                Thread.Sleep(5);
              }
            else
            {
              thumbnailSignal.WaitOne();
            }
          }
          catch
          {
          }
      }, TaskCreationOptions.LongRunning);
    }

    #endregion Constructors

    #region Properties (2)

    /// <summary>
    /// When false, Convert returns null for every binding.
    /// </summary>
    public bool EnablePreview
    {
      get { return allowpreview; }
      set { allowpreview = value; }
    }

    /// <summary>
    /// True from the moment Convert pauses the decoder until the watcher thread resumes it.
    /// </summary>
    public static bool IsParsing { get; private set; }


    #endregion Properties

    #region Methods (9)

    // Public Methods (4) 

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Convert returns either an ImageSource that is ready now, or null. Null together with a
      // queued entry means the Image receives its Source later through UpdateImageSource.
      if (!this.allowpreview)
          return null;

      // Throws InvalidCastException if the first bound value is not a DiskFile; a missing Image in
      // the second slot yields null.
      DiskFile m = (DiskFile) values[0];
      Image img = values[1] as Image;
      if (img == null)
        return null;

      // First visit only: the Image's own BindingGroup is kept in Tag so ScheduleImageUpdate and
      // OnImageMouseDown can put it back. A fresh BindingGroup makes the Image visible to the
      // background loop's filter.
      if (img.Tag == null)
      {
        img.Tag = img.BindingGroup;
        img.BindingGroup = new BindingGroup {Name = img.Tag as string};
      }

      ImageSource founditem = null;

      // A NaN Width marks an Image sized by layout. Only explicitly sized Images get a folder icon
      // here; an unmapped folder type falls through to the size check.
      if (m.FileType == FileType.Folder && !double.IsNaN(img.Width) && DefaultFolderIcons.Count > 0)
      {
        ImageSource s;
        if (DefaultFolderIcons.TryGetValue(m.FolderType, out s))
          return s;
      }
      else if (m.FileType != FileType.Folder && DefaultIcons.Count > 0)
      {
        // Android files: export the data, then look up a prebuilt thumbnail by local path. This
        // branch always returns.
        if (RecoveryClient.isAndroid == true)
         {
           m.ExportData();
           var FileName = m.LocalPath;
           var thumb = RecoveryClient.Instance.ThumbnailDictionary.GetData(FileName);
           if (thumb != null)
           {
             MemoryStream s = new MemoryStream(thumb);
             BitmapImage bmp = new BitmapImage();
             bmp.BeginInit();
             bmp.StreamSource = s;
             bmp.EndInit();
             // Freezing lets the bitmap be used from threads other than the one that created it.
             if (bmp.CanFreeze)
               bmp.Freeze();
             if (img == null || img.BindingGroup == null) return null;
             return bmp;
           } else {
             // With no stored thumbnail, an icon is picked by extension and approximate size,
             // after the exported data is released. Example: a 1.2 GB file matching the MP4
             // extension exceeds 1000 × 1024 × 1024 = 1,048,576,000 bytes and gets the video icon;
             // a 500 MB one falls to the plain extension lookup.
             var ext = Path.GetExtension(FileName);
             var len = ((ScreenDiskFile)m).partition.ApproximateFileSize;
             m.ClearData();
             if (String.Equals(ext, AnyDataRecovery.Properties.Resources.MOVExtension, StringComparison.OrdinalIgnoreCase) || 
                 String.Equals(ext, AnyDataRecovery.Properties.Resources.MP4Extension, StringComparison.OrdinalIgnoreCase))
             {
               if (len > 1000 * 1024 * 1024)
                return DefaultLinuxIcons.TryGetValue(AnyDataRecovery.Properties.Resources.VideoImageName, out founditem) ? founditem : null;
             }else if (String.Equals(ext, AnyDataRecovery.Properties.Resources.MP3Extension, StringComparison.OrdinalIgnoreCase) ||
                       String.Equals(ext, AnyDataRecovery.Properties.Resources.WAVExtension, StringComparison.OrdinalIgnoreCase) || 
                       String.Equals(ext, AnyDataRecovery.Properties.Resources.AACExtension, StringComparison.OrdinalIgnoreCase))
             {
               // 20 × 1024 × 1024 = 20,971,520 bytes.
               if (len > 20 * 1024 * 1024)
                 return DefaultLinuxIcons.TryGetValue(AnyDataRecovery.Properties.Resources.AudioImageName, out founditem) ? founditem : null;
             }
             return DefaultLinuxIcons.TryGetValue(ext, out founditem) ? founditem : null;
           }
         }
        // Size-gated icon choice for other platforms, so that large files get a stock icon instead
        // of being read. If a lookup or size test fails, control continues past the chain.
        ImageSource found = null;
        if (String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.CR2sExtension, StringComparison.OrdinalIgnoreCase) || 
            String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.NEFsExtension, StringComparison.OrdinalIgnoreCase))
        {
          // The key is the lowercased extension plus zzz, so cr2 becomes cr2zzz, one of the RAW
          // entries. The threshold of 53,687,091,200 bytes is 50 GiB.
          if (DefaultIcons.TryGetValue(m.FileExtension.ToLowerInvariant() + "zzz", out found)
              && ((PartitionInfo) m.PartLinux).ApproximateFileSize > 53687091200)
            return found;
        }
        else if (String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.MOVExtension, StringComparison.OrdinalIgnoreCase) || 
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.MP4Extension, StringComparison.OrdinalIgnoreCase))
        {
         // 1,073,741,824 bytes is 1 GiB; the lookup uses the extension as given.
         if (DefaultIcons.TryGetValue(m.FileExtension, out founditem) && ((PartitionInfo) m.PartLinux).ApproximateFileSize > 1073741824)
           return founditem;
        }
        else if (String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.MP3Extension, StringComparison.OrdinalIgnoreCase) || 
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.WAVExtension, StringComparison.OrdinalIgnoreCase) ||
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.M4pExtension, StringComparison.OrdinalIgnoreCase))
        {
          // 20,971,520 bytes is 20 MiB.
          if (DefaultIcons.TryGetValue(m.FileExtension, out founditem) && ((PartitionInfo) m.PartLinux).ApproximateFileSize > 20971520)
            return founditem;
        }
        else if (String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.WAVExtension, StringComparison.OrdinalIgnoreCase) || 
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.CRWExtension, StringComparison.OrdinalIgnoreCase) || 
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.NEFsExtension, StringComparison.OrdinalIgnoreCase) ||
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.ORFExtension, StringComparison.OrdinalIgnoreCase) ||
                 String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.RAFExtension, StringComparison.OrdinalIgnoreCase))
        {
          if (DefaultIcons.TryGetValue(m.FileExtension.ToLowerInvariant() + "zzz", out founditem) && ((PartitionInfo) m.PartLinux).ApproximateFileSize > 20971520)
            return founditem;
        }
         else if (String.Equals(m.FileExtension, AnyDataRecovery.Properties.Resources.XDSBExtension, StringComparison.OrdinalIgnoreCase))
        {
          if (DefaultIcons.TryGetValue(m.FileExtension.ToLowerInvariant(), out founditem))
            return founditem;
        }
        else if (DefaultIcons.TryGetValue(m.FileExtension, out founditem))
        {
          return founditem;
        }

        // Layout-sized Images without an icon get nothing further.
        if (double.IsNaN(img.Width))
        {
          return null;
        }
      }

      // Empty files have no data to build a thumbnail from.
      if (m.Size == 0)
      {
        return null;
      }

      // Extensions whose files carry an embedded thumbnail; for these, reading the head of the
      // file is enough.
      var w = FileTypeHelper.ImageFormatHasThumbnail;

      bool lockTaken = false;
      try
      {
        if (!lockTaken)
        {
          // Waits up to 500 ms for the per-file handle. On timeout the work still runs, but the
          // finally block then does not Set the handle.
          if (m.LockOpDB.WaitOne(500))
            lockTaken = true;
        }

        AVType fileAVType = FileTypeHelper.GetFileAVType(m.FileExtension);

        // Files classed as Other get no thumbnail.
        if (fileAVType == AVType.Other)
        {
          return null;
        }

        // The cached Image for this kind is reused across calls; without it, the file is read now.
        if (!m.TryGetData(fileAVType, out Image image))
        {
          if (m.Size <= 0 || m.FileType != FileType.Image)
            return null;

          if (w.Contains(m.FileExtension))
          {
            // 128 × 1024 + 256 = 131,328 bytes from the start of the file.
            m.FastRead(128 * 1024 + 256);
          }
          else
          {
            AVFileFormat avthumb = FileTypeHelper.GetAVThumbInfo(fileAVType);
            if (avthumb != null)
            {
              // A nonzero result means no thumbnail was extracted.
              if (avthumb.TryGetThumb(m, out string tempFile, RecoveryClient.isAndroid) != 0)
                return null;

              try
              {
                MemoryStream s = new MemoryStream(File.ReadAllBytes(tempFile));
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.StreamSource = s;
                bmp.EndInit();
                // The bitmap goes into the file's associated data while the local image stays
                // empty, so this call still proceeds to LoadThumbnail and the queued update.
                m.SetAssocData(fileAVType, new Image {Source = bmp});
                ((Image) m.GetAssocData(fileAVType)).Source.Freeze();

                image = new Image();
                image.Source = null;
              }
              finally
              {
                // The temporary file is removed even when decoding throws.
                File.Delete(tempFile);
              }
            }
            else
            {
              // Other formats read as many bytes as MediaFile reports the kind and extension need.
              int cbDownload = MediaFile.GetMinDownloadLength(fileAVType, m.FileExtension);
              m.FastRead(cbDownload);
            }
          }

          // Stores an empty placeholder so later calls find a cached entry.
          if (image == null)
            m.SetAssocData(fileAVType, image = new Image());
        }

        // A cached thumbnail is returned directly, skipping the queue.
        if (image.Source != null)
          return image.Source;

        // Tag is set below on the first request, so repeated bindings for the same file do not
        // start a second load.
        if (image.Tag != null)
        {
          return null;
        }

        image.Tag = this;

        LoadThumbnail(img, m);
      }
      finally
      {
        // Set only when the wait succeeded, so a timed-out caller never releases a handle it did
        // not hold.
        if (lockTaken)
          m.LockOpDB.Set();
      }

      {
        // Reached only after LoadThumbnail ran; every early return above skips the queueing.
        ScheduleImageUpdate(img, m);
        lst[(int) m.Size] = new Tuple<Image, DiskFile>(img, m);
        // Records activity; the watcher thread below resumes parsing only after two seconds
        // without a new stamp.
        Interlocked.Exchange(ref PerfCounter.PerfCounter, DateTime.Now.Ticks);

        // 10,000,000 ticks is one second, so the decoder is paused at most once per second.
        if (DateTime.Now.Ticks - Interlocked.Read(ref timestamp) > 10000000)
        {
          Interlocked.Exchange(ref timestamp, DateTime.Now.Ticks);
          IsParsing = true;
          GSFileDecoder.FinishCurrentTask();
          // Polls every 500 ms until 20,000,000 ticks (two seconds) pass without a new activity
          // stamp. It then resumes the decoder, clears IsParsing and wakes the background loop.
          new Thread(() =>
          {
            while (true)
            {
              Thread.Sleep(500);
              if ((DateTime.Now.Ticks - Interlocked.Read(ref PerfCounter.PerfCounter)) > 20000000)
              {
                GSFileDecoder.ResumeParseTask();
                break;
              }
            }
            GSFileDecoder.ResumeParseTask();
            IsParsing = false;
            thumbnailSignal.Set();
          }).Start();
        }
      }
      // Queued images get their Source later on the dispatcher.
      return null;
    }

    /// <summary>
    /// Starts showing a source on the Image. Android uses the stored thumbnail bytes; other
    /// platforms set folder icons and queue a null Source.
    /// </summary>
    private void LoadThumbnail(Image sender, DiskFile e)
    {
    
      if (RecoveryClient.isAndroid == true){
      try
      {
        var FileName = e.LocalPath;
        var thumb = RecoveryClient.Instance.ThumbnailDictionary.GetData(FileName);
        if (thumb != null)
        {
          MemoryStream s = new MemoryStream(thumb);
          BitmapImage bmp = new BitmapImage();
          bmp.BeginInit();
          bmp.StreamSource = s;
          bmp.EndInit();
          if (bmp.CanFreeze)
            bmp.Freeze();
          // Checked after decoding, so an Image whose BindingGroup was cleared as unloaded is left
          // alone.
          if (sender == null || sender.BindingGroup == null) return;
          if (sender.Dispatcher.HasShutdownStarted)
            return;
          if (sender.Dispatcher.Thread.IsAlive == false)
            sender.Dispatcher.Thread.Start();
          // Source is assigned on the Image's dispatcher at Render priority; because the bitmap is
          // frozen, it may cross threads.
          if (!sender.Dispatcher.HasShutdownStarted)
             sender.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => sender.Source = bmp));
        }
        else
           sender.Source = null;
      }
      catch (Exception)
      {
      }
      return;
      }
      try
      {
        // Folders in explicitly sized Images are centred, set to 40 × 40 and given their folder
        // icon.
        if (e.FileType == FileType.Folder && !double.IsNaN(sender.Width))
        {
          sender.VerticalAlignment = VerticalAlignment.Center;
          sender.HorizontalAlignment = HorizontalAlignment.Center;
          sender.Width = sender.Height = 40;
          ImageSource s;
          if (DefaultFolderIcons.TryGetValue(e.FolderType, out s))
            sender.Source = s;
        }

        // The null assignment is queued on the dispatcher, so it runs after this method returns.
        if (!sender.Dispatcher.HasShutdownStarted)
          sender.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => sender.Source = null));
      }
      catch (Exception ex)
      {
        // Errors are only written to the console.
        Console.WriteLine(ex.ToString());
      }
    }

    /// <summary>
    /// Restores the Image's original BindingGroup. A loaded Image then gets UpdateImageSource
    /// queued at Background priority. An Image not yet loaded has its BindingGroup cleared, so the
    /// background loop skips it, and waits for a mouse entry.
    /// </summary>
    private void ScheduleImageUpdate(Image image, DiskFile file)
    {
      if (image.Tag != null)
      {
        if (image.Tag is BindingGroup)
        {
          BindingGroup s = (BindingGroup) image.Tag;
          image.BindingGroup = s;
        }
      }

      if (image != null && image.Dispatcher != null)
      {
        if (!(bool) image.GetValue(FrameworkElement.IsLoadedProperty))
        {
          image.BindingGroup = null;
          image.MouseEnter += OnImageMouseEnter;
        }
        else
        {
          image.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<Image, DiskFile>(UpdateImageSource), image, file);
        }
      }
    }

    /// <summary>
    /// Callers stamp scrolling here to hold back the background loop's updates.
    /// </summary>
    private static void UpdateQuickScrollTimeStamp()
    {
      Interlocked.Exchange(ref qsTimeStamp, DateTime.Now.Ticks);
    }

    /// <summary>
    /// Only sets the tooltip; a file not marked damaged keeps its existing tooltip.
    /// </summary>
    private static void SetDamagedImageToolTip(Image image, DiskFile m)
    {
      if (m.IsDamagedImage)
      {
        image.ToolTip = AnyDataRecovery.Properties.Resources.TooltipDamagedImageToolTip;
      }
    }

    /// <summary>
    /// One-shot handler: puts back the BindingGroup stored in Tag and unsubscribes itself. A Tag
    /// that is not a BindingGroup throws.
    /// </summary>
    private static void OnImageMouseDown(object sender, MouseButtonEventArgs e)
    {
      Image senderImage = (Image) sender;

      BindingGroup s = (BindingGroup) senderImage.Tag;
      senderImage.BindingGroup = s;
      senderImage.MouseDown -= ThumbConverter.OnImageMouseDown;
    }

    /// <summary>
    /// Returns true when the stored tick value is less than the file's Size.
    /// </summary>
    private static bool IsNewerThanTimestamp(DiskFile file)
    {
      return Interlocked.Read(ref timestamp) < file.Size;
    }

    /// <summary>
    /// Copies a cached thumbnail into the Image synchronously on its dispatcher; nothing happens
    /// when no cache entry exists.
    /// </summary>
    private static void ApplyCachedThumbnail(Image img, DiskFile m, AVType fileAVType)
    {
      if (m.TryGetData(fileAVType, out Image s))
      {
        img.Dispatcher.Invoke(() => img.Source = s.Source, DispatcherPriority.DataBind);
      }
    }

    /// <summary>
    /// Handles the first mouse entry on an Image that was not loaded when queued. It builds the
    /// thumbnail for a cached but empty entry, then unsubscribes on every exit, so it runs once per
    /// subscription.
    /// </summary>
    private void OnImageMouseEnter(object sender, RoutedEventArgs e)
    {
      Image senderImage = (Image) sender;
      DiskFile dataContext = (DiskFile) senderImage.DataContext;

      bool lockTaken = false;
      try
      {
        if (!lockTaken)
        {
          // Waits only 50 ms so hovering never blocks long. On timeout the handler still
          // unsubscribes and does not retry.
          if (!dataContext.LockOpDB.WaitOne(50))
          {
            return;
          }
          else
            lockTaken = true;
        }

        AVType fileAVType = FileTypeHelper.GetFileAVType(dataContext.FileExtension);

        if (fileAVType == AVType.Other)
        {
          return;
        }

        // Proceeds only when a cached placeholder exists without a source.
        if (dataContext.TryGetData(fileAVType, out Image image) && image.Source == null)
        {
          if (dataContext.Data.Length <= 0 || dataContext.FileType != FileType.Image)
            return;

          if (dataContext.Data.Length != 0)
          {
            AVFileFormat avthumb = FileTypeHelper.GetAVThumbInfo(fileAVType);
            if (avthumb != null)
            {
              if (avthumb.TryGetThumb(dataContext, out string tempFile, RecoveryClient.isAndroid) != 0)
                return;

              try
              {
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                MemoryStream s = new MemoryStream(File.ReadAllBytes(tempFile));

                bmp.StreamSource = s;
                bmp.EndInit();

                if (bmp.CanFreeze)
                {
                  dataContext.SetAssocData(fileAVType, new Image {Source = bmp});
                  bmp.Freeze();
                }

                image = new Image();
                image.Tag = null;
              }
              finally
              {
                File.Delete(tempFile);
              }
            }
          }

          // Refreshes the activity stamp that the watcher thread started in Convert checks before
          // resuming the decoder.
          Interlocked.Exchange(ref PerfCounter.PerfCounter, DateTime.Now.Ticks);

          if (dataContext.FileItem.FolderLocalPath != null)
          {
            try
            {
              // Files under a folder whose name equals the XDFS flag take their thumbnail from
              // RegisterAssitanceForDngFile.dc; other files reuse the cached thumbnail.
              if (Path.GetFileName(dataContext.FileItem.FolderLocalPath) == GsFileDescriptionHelper.ConstXdfsFileFlag.ToString())
              {
                int iFileType;
                if (FileTypeHelper.ImageFormatXdfsDict.TryGetValue(Path.GetExtension(dataContext.FileItem.FullName).ToLower(), out iFileType))
                {
                  // The partition's starting offset is passed narrowed to Int32.
                  var result = RegisterAssitanceForDngFile.dc.GetThumbnail(dataContext.FileItem.GetMutableFile(), (Int32) dataContext.Server.Partition.StartingOffset, true);
                  if (result.Buffer != null)
                  {
                    dataContext.SetAssocData(fileAVType, new Image {Source = BitmapFrame.Create(new MemoryStream(result.Buffer))});
                    // An unfreezable source raises ApplicationException, which the catch below
                    // logs and rethrows.
                    if (!((Image) dataContext.GetAssocData(fileAVType)).Source.CanFreeze)
                    {
                      throw new ApplicationException();
                    }

                    ((Image) dataContext.GetAssocData(fileAVType)).Source.Freeze();

                    dataContext.ResetSessionFileStream();

                    // Synchronous assignment on the Image's dispatcher at DataBind priority.
                    image.Dispatcher.Invoke(() => image.Source = ((Image) dataContext.GetAssocData(fileAVType)).Source, DispatcherPriority.DataBind);

                    ((Image) dataContext.GetAssocData(fileAVType)).Source.Freeze();
                  }
                }
                else
                {
                  // Extensions not in the XDFS table export a thumbnail to a temporary .cr2 file,
                  // then run the JPEG extractor on the file.
                  string tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cr2");
                  RegisterAssitanceForDngFile.dc.ExportThumbnail(dataContext.FileItem.GetMutableFile(), (Int32) dataContext.Server.Partition.StartingOffset, true, tempFile);
                  FileInfo fi = new FileInfo(tempFile);
                  // Outputs of 128 bytes or fewer are treated as having no thumbnail.
                  if (fi.Exists && fi.Length > 128)
                  {
                    AVFileFormat jpgFormat = FileTypeHelper.GetAVThumbInfo(AVType.Jpg);
                    int ret = jpgFormat.TryGetThumb(dataContext, out tempFile);
                    if (ret == 0 && new FileInfo(tempFile).Length > 128)
                    {
                      if (image.Source == null)
                      {
                        // Uses the stored duration, or 120 % of the quick-scan duration when that
                        // is zero; a quick-scan duration of 50 gives 60.
                        int d = ((VideoAudioInformation) dataContext.FileInfomation).Duration != 0 ? ((VideoAudioInformation) dataContext.FileInfomation).Duration : SetupDevice.QuickRecoveryScanDuration * 120 / 100;

                        BitmapImage bmp = new BitmapImage();
                        bmp.BeginInit();

                        // OnLoad decodes the whole stream during EndInit.
                        bmp.CacheOption = BitmapCacheOption.OnLoad;

                        bmp.StreamSource = new MemoryStream(File.ReadAllBytes(tempFile));
                        bmp.EndInit();

                        if (bmp.CanFreeze)
                        {
                          dataContext.SetAssocData(fileAVType, new Image {Source = bmp});
                          dataContext.FileInfomation.Duration = d;
                          ((Image) dataContext.GetAssocData(fileAVType)).Source.Freeze();
                        }
                      }
                    }
                  }
                }
              }
            }
            catch (Exception ex)
            {
              // Logged, then rethrown to the raiser of the event.
              MediaFile.WriteErrorLog(ex.ToString());
              throw;
            }
          }
          else
          {
            ApplyCachedThumbnail(senderImage, dataContext, fileAVType);
          }
        }
      }
      finally
      {
        // Runs on every exit path, including timeouts and exceptions.
        senderImage.MouseEnter -= OnImageMouseEnter;
        if (lockTaken)
          dataContext.LockOpDB.Set();
      }
    }
    /// <summary>
    /// Conversion is one-way; this returns null.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }

    /// <summary>
    /// Empties the icon tables, the pending images and the path cache. Afterwards Convert skips its
    /// icon branches because both icon tables are empty.
    /// </summary>
    public static void Clear()
    {
      DefaultIcons.Clear();
      DefaultFolderIcons.Clear();
      lst.Clear();
      Data.PathFinder.Clear();
    }

    #endregion Methods
  }
}
