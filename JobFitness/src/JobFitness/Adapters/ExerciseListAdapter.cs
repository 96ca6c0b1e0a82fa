/*
 * Supplies the rows of an Android list of exercises, each showing an exercise's title, its
 * description and an image chosen by its type. The list starts empty and is replaced as a whole by
 * SetExercises, which tells the attached view to refresh. GetView inflates a new row only when no
 * recycled row is passed in; otherwise it reuses the holder stored on that row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using JobFitness.Views;
using Melrotia.Localization;

namespace JobFitness.Adapters
{
    public class ExerciseListAdapter : BaseAdapter<Lib.Models.Exercise>
    {
        Context mContext;
        /// <summary>
        /// Backs the indexer, Count and GetView. After SetExercises runs, this field holds the
        /// caller's own list object.
        /// </summary>
        List<Lib.Models.Exercise> mItems;
        LayoutInflater mInflater;
        public ExerciseListAdapter(Context context)
            : base()
        {
            mContext = context;

            mItems = new List<Lib.Models.Exercise>();

            // The inflater is fetched once here and reused for every row that has to be inflated.
            mInflater = (LayoutInflater)mContext.GetSystemService(Context.LayoutInflaterService);
        }

        public override Lib.Models.Exercise this[int position]
        {
            get { return mItems[position]; }
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Ids are simply row positions, so an id does not stay with an exercise when the list is
        /// replaced.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            // A null convertView means no recycled row is available, so the layout is inflated and
            // its child views are looked up once. The holder is stored under a keyed tag so that
            // later reuse of this row skips the FindViewById calls.
            if (convertView == null)
            {
                convertView = mInflater.Inflate(Resource.Layout.exercise_list_cell, parent, false);
                holder = new ViewHolder();
                holder.imgBodyPart = convertView.FindViewById<ImageView>(Resource.Id.image_exercise_cell_body_part);
                holder.txtTitle = convertView.FindViewById<CustomBoldTextView>(Resource.Id.txt_exercise_cell_title);
                holder.txtSubtitle = convertView.FindViewById<CustomRegularTextView>(Resource.Id.txt_exercise_cell_subtitle);
                convertView.SetTag(Resource.Layout.exercise_list_cell, holder);
            }
            else
            {
                // Recycled rows were built by the branch above, so the holder stored under the
                // same tag key is read back here.
                holder = (ViewHolder)convertView.GetTag(Resource.Layout.exercise_list_cell);
            }

            var item = mItems[position];
            holder.txtTitle.Text = item.Title;
            holder.txtSubtitle.Text = item.Description;
			// Each exercise type selects one drawable. Core and Healthy share the same image.
			switch (item.Type) {
			case Lib.Models.ExerciseType.Core:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_middle);
				break;
			case Lib.Models.ExerciseType.Lower:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_legs);
				break;
			case Lib.Models.ExerciseType.Mental:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_brain);
				break;
			case Lib.Models.ExerciseType.Yoga:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_yoga);
				break;
			case Lib.Models.ExerciseType.Upper:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_up_right);
				break;
			case Lib.Models.ExerciseType.Pilates:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_pilates);
				break;
			case Lib.Models.ExerciseType.Fullbody:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_full_body);
				break;
			case Lib.Models.ExerciseType.Cardio:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_heart);
				break;
			case Lib.Models.ExerciseType.Healthy:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.girl_middle);
				break;
			case Lib.Models.ExerciseType.UpperArms:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_biceps);
				break;
			case Lib.Models.ExerciseType.LowerArms:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_triceps);
				break;
			case Lib.Models.ExerciseType.Knees:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_knee);
				break;
			case Lib.Models.ExerciseType.Fists:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_hand);
				break;
			case Lib.Models.ExerciseType.Shoulders:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_shoulder);
				break;
			case Lib.Models.ExerciseType.Neck:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_neck);
				break;
			case Lib.Models.ExerciseType.UpperBacks:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_back);
				break;
			case Lib.Models.ExerciseType.LowerBacks:
				holder.imgBodyPart.SetImageResource (Resource.Drawable.icon_lowerback);
				break;
			}

            return convertView;
        }

        /// <summary>
        /// Swaps in the new list, then calls NotifyDataSetChanged so the view reads Count again and
        /// rebuilds the visible rows.
        /// </summary>
        public void SetExercises(List<Lib.Models.Exercise> exercises)
        {
            mItems = exercises;
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Holds a row's three child views. It derives from Java.Lang.Object because SetTag stores
        /// a Java object.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public ImageView imgBodyPart;
            public CustomBoldTextView txtTitle;
            public CustomRegularTextView txtSubtitle;
        }
    }
}
