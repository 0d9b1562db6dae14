/*
 * Collects an entity's attached images and videos for the media mini view. Validate admits
 * contents whose navigation class declares at least one attached media slot. GetData walks each
 * declared slot. Image slots give entries with preview, thumbnail, optimized and original URLs,
 * and video slots give entries holding the helper's video ID. Unsaved contents get an empty result
 * when they can be changed and null when they cannot.
 */
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.LANVARO.UI.Framework;
using CALRIBEX.LANVARO.UI.Template;
using System;
using System.Collections.Generic;
using CALRIBEX.LANVARO.Resource;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.MiniView
{
    [EmbeddedCssFile("Component/YouTubeSearch.css")]
    [ScriptReference("~/Scripts/Component/YoutubeSearch.js", Order = 5)]
    [ScriptReference("~/Scripts/Component/ImageEditor.js", Order = 6)]
    [DependentType(typeof(WebcamCaptureTemplate))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.ImageMiniView")]
    [DetailMiniView(typeof(object), "Afbeelding", Priority = -100, ResponseType = typeof(ImageMiniViewData))]
    [ScriptReference("~/Scripts/MiniView/ImageMiniView.js", Order = 1)]
    [ScriptReference("~/Scripts/MiniView/SingleImageMiniView.js", Order = 2)]
    [ScriptReference("~/Scripts/MiniView/MultipleImageMiniView.js", Order = 3)]
    [ScriptReference("~/Scripts/MiniView/VideoMiniView.js", Order = 4)]
    [ScriptReference("~/Scripts/Prototype/jquery.Jcrop.min.js", Order = 7)]
    [EmbeddedCssFile("MiniView/ImageMiniView.css")]
    [EmbeddedCssFile("Component/ImageEditor.css")]
    [EmbeddedCssFile("Prototype/jquery.jCrop.css")]
    [DependentType(typeof(FileDropFramework))]
    [DependentType(typeof(SearchBox))]
    public class ImageMiniView : MiniView
    {
        public override MiniViewData GetData(global::CALRIBEX.ASF.ContentPointer pointer, Object instance)
        {
            var data = new ImageMiniViewData();

            data.Label = StaticText.AttachedMedia;
            data.Images = new List<ImageInformation>();
            data.Videos = new List<VideoInformation>();

            // Order matters: an unsaved pointer that cannot mutate yields null, while an unsaved
            // pointer that can mutate passes this check and gets empty lists from the next one.
            if (pointer.IsStored == false && pointer.CanMutate == false)
                return null;
            
            if (pointer.IsStored == false)
                return data;

            var entity = instance as IEntity;
            // Instances that are not entities also get empty lists rather than null.
            if (entity == null)
                return data;

            foreach (AttachedMedia attachedmedia in pointer.NavigationClass.AttachedMedia)
            {
                switch (attachedmedia.MediaType)
                {
                    case MediaType.Image:
                        // Images are looked up only for an entity with a non-empty ID; otherwise
                        // this slot adds nothing.
                        if(entity.ID != Guid.Empty)
                        {
                            var information = EntityHelper.GetArtworkUrlInfo(entity, attachedmedia.Name);
                            foreach (MediaInformation i in information)
                            {
                                // Entries without an image are skipped, so Images can hold fewer
                                // items than the helper returns.
                                if (i.HasImage)
                                {
                                    ImageInformation image = new ImageInformation();
                                    image.ID = i.Index;

                                    // Preview is scaled by width to 250, while the thumbnail is
                                    // requested at 100 by 100.
                                    image.Preview = i.GetAlternateSizeByWidth(250);
                                    image.GroupName = attachedmedia.Name;
                                    image.Optimized = i.Optimized;
                                    image.Original = i.Original;
                                    image.Thumbnail = i.GetAlternateSize(100, 100);

                                    data.Images.Add(image);
                                }
                            }
                        }
                       break;
                    case MediaType.Video:

                        // Unlike images, this branch has no empty-ID check, so an entry is added
                        // for every Video slot.
                        var videoInfo = attachedmedia as AttachedVideo;

                        VideoInformation video = new VideoInformation();
                        video.VideoID = EntityHelper.GetVideoUrlInfo(entity, videoInfo.Name);
                        video.GroupName = attachedmedia.Name;
                        data.Videos.Add(video);
                        break;
                }
            }

            return data;
        }

        public override Boolean Validate(global::CALRIBEX.ASF.ContentPointer pointer)
        {
            // True when the navigation class declares any media slot, regardless of storage state.
            return pointer.NavigationClass.AttachedMedia.Count > 0;
        }
    }

    /// <summary>
    /// ID holds the helper's index of the image within its slot, and GroupName holds the slot name.
    /// </summary>
    public class ImageInformation
    {
        public long ID { get; set; }
        public String Optimized { get; set; }
        public String Preview { get; set; }
        public String Thumbnail { get; set; }
        public String Original { get; set; }
        public String GroupName { get; set; }

    }

    public class VideoInformation
    {
        public String VideoID { get; set; }
        public String GroupName { get; set; }
    }

    public class ImageMiniViewData : MiniViewData
    {
        public List<ImageInformation> Images { get; set; }
        public List<VideoInformation> Videos { get; set; }
    }
}
