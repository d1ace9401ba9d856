using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
	/// <summary>
	/// Fixed pool of reusable entities. Each entity's ID equals its index in entities, and freeList
	/// holds the indices of inactive ones.
	/// </summary>
	public class EntityManager
	{
		const int DEFAULT_SIZE = 2000;
		// The values an entity added by values starts from; never changed.
		static readonly Entity Blank = new Entity(-1);
		List<Entity> entities;
		Queue<int> freeList;
		Rectangle dest;
		Vector2 imageCenterPoint;
        List<Texture2D> EntityImages;
        List<Rectangle> EntityImageSources;
		float boundsRadius;
		Color tint;
		SpriteFont font;

        public EntityManager() : this(DEFAULT_SIZE, null, Color.White) { }
		public EntityManager(Texture2D img, Color t) : this(DEFAULT_SIZE, img, t) { }
        public EntityManager(int size) : this(size, null, Color.White) { }
        public EntityManager(int size, SpriteFont sf) : this(size, null, Color.White, sf) { }
        public EntityManager(int size, Texture2D img, Color t) : this(size, img, t, null) { }

        public EntityManager(int size, Texture2D img, Color t, SpriteFont sf)
		{
            this.EntityImages = new List<Texture2D>();
            this.EntityImageSources = new List<Rectangle>();

            this.tint = t;
			this.dest = new Rectangle(0, 0, 0, 0);
			this.imageCenterPoint = new Vector2(0, 0);
			// Without an image the collision radius is 1 and the centre offset is zero.
			this.boundsRadius = 1;

			if (img != null)
			{
				this.dest.Width = img.Width;
				this.dest.Height = img.Height;

                Rectangle src = new Rectangle(0, 0, 0, 0);
                src.Width = this.dest.Width;
                src.Height = this.dest.Height;

				this.imageCenterPoint.X = img.Width / 2;
				this.imageCenterPoint.Y = img.Height / 2;
				// The radius comes from the width only, so tall images collide as a circle of half
				// their width.
				this.boundsRadius = this.imageCenterPoint.X;

                this.EntityImages.Add(img);
                this.EntityImageSources.Add(src);
			}

			this.entities = new List<Entity>();
			this.freeList = new Queue<int>();
			this.font = sf;
			this.Initialize(size);
		}

        public void AddImage(Texture2D img)
        {
            Rectangle src = new Rectangle(0, 0, img.Width, img.Height);
            this.EntityImages.Add(img);
            this.EntityImageSources.Add(src);
        }

		private void Initialize(int size)
		{
			// Reserve enough entities for the requested size
			for (int i = 0; i < size; i++)
			{
				Entity e = new Entity(i);
				e.Active = false;
                e.Value = 0;
				this.entities.Add(e);
				this.freeList.Enqueue(i);
			}
		}

		/// <summary>
		/// Callers pass only active entities, which keeps each free index queued once.
		/// </summary>
		private void RemoveEntity(int iWhich)
		{
			this.entities[iWhich].Active = false;
			this.freeList.Enqueue(iWhich);
		}

		public void ResetEntities()
		{
			for (int i = 0; i < this.entities.Count; i++)
			{
				if (this.entities[i].Active)
				{
					RemoveEntity(i);
				}
			}
		}

		/// <summary>
		/// When the queue is empty the pool grows. The new entity is appended at index Count, so
		/// its ID still matches its index. Reused entities keep whatever fields they last held.
		/// </summary>
		private Entity GetFreeEntity()
		{
			if (this.freeList.Count > 0)
			{
				int index = this.freeList.Dequeue();

				return this.entities[index];
			}
			else
			{
				Entity e = new Entity(this.entities.Count);
				this.entities.Add(e);

				return e;
			}
		}

		/// <summary>
		/// Consumes at most one entity per call: the first active one that touches bs. It frees
		/// that entity and returns its Value, or 0 when nothing touches.
		/// </summary>
		public int GetCollisionValue(BoundingSphere bs)
		{
			int rv = 0;

			BoundingSphere es = new BoundingSphere(new Vector3(0, 0, 0), this.boundsRadius);
			foreach (Entity e in this.entities)
			{
				if (e.Active)
				{
					// Location is the image's centre, as Draw places it.
					es.Center.X = e.Location.X;
					es.Center.Y = e.Location.Y;
					if (es.Intersects(bs))
					{
                        rv = e.Value;
						RemoveEntity(e.ID);
						break;
					}
				}
			}
			return rv;
		}

        public void AddEntity(Vector2 loc, Vector2 vel, int val, int life)
        {
            Entity e = GetFreeEntity();

            // A freed slot keeps what it last held, so start from a new entity's values in the
            // manager's colour
            e.CopyDataFromTemplate(Blank);
            e.Tint = this.tint;

            // Passed in
            e.Lifetime = life;
            e.Value = val;

            // Sent to entity on creation, but can be changed here if needed
            e.Location.X = loc.X;
            e.Location.Y = loc.Y;
            e.Velocity.X = vel.X;
            e.Velocity.Y = vel.Y;

            // Set active last. No real reason, but it makes sense
            e.Active = true;
        }

		public void AddEntity(Entity e)
		{
            Entity a = this.GetFreeEntity();

            // Copy data from template
            a.CopyDataFromTemplate(e);

			// Activate corresponding entity
			a.Active = true;
		}

		public void Update(GameTime gt)
		{
			// RemoveEntity only flips a flag and queues the index, so the list is not changed
			// while it is being enumerated.
			foreach (Entity e in this.entities)
			{
				if (e.Active)
				{
					e.Update(gt);

					// Lifetime expired?
					if (e.Lifetime <= 0)
					{
						// Freed on the same frame Lifetime reaches zero or below.
						RemoveEntity(e.ID);
					}
				}
			}
		}

        public void Draw(Vector2 offset, SpriteBatch sb)
        {
            Color actualColor;
            Rectangle newLoc;

            foreach (Entity e in this.entities)
			{
				// Entities still waiting on StartDelay are not drawn, but they are still updated
				// and can still be collided with.
				if (e.Active && e.StartDelay <= 0)
				{
                    // Set our destination and scale it if needed
					dest.X = (int)(e.Location.X + offset.X);
					dest.Y = (int)(e.Location.Y + offset.Y);
                    // An ImageIndex with no image gives a 2x2 rectangle, so text-only entities still
                    // get a position.
                    dest.Width = e.ImageIndex < 0 || e.ImageIndex >= EntityImageSources.Count ? 2 : EntityImageSources[e.ImageIndex].Width;
                    dest.Height = e.ImageIndex < 0 || e.ImageIndex >= EntityImageSources.Count ? 2 : EntityImageSources[e.ImageIndex].Height;

                    // Apply alpha and scale to our tint and recangle
                    actualColor = e.Tint * e.CurrentAlpha;
                    newLoc = Utility.ScaleRectangle(dest, e.CurrentScale);

					if (e.CurrentRotation == 0)
					{
                        // Center  the image on the dest rectangle
                        newLoc.X = dest.X - newLoc.Width / 2;
                        newLoc.Y = dest.Y - newLoc.Height / 2;

                        // Draw image if it exists
                        if (e.ImageIndex >= 0 && e.ImageIndex < EntityImages.Count)
                        {
                            sb.Draw(this.EntityImages[e.ImageIndex], newLoc, EntityImageSources[e.ImageIndex], actualColor);
                        }

                        // Draw text if we have any and a font
                        if( !string.IsNullOrEmpty(e.Text) && this.font != null)
                        {
                            sb.DrawString(this.font, e.Text, new Vector2(newLoc.X, newLoc.Y), actualColor);
                        }
					}
					else
					{
                        newLoc.X = dest.X;
                        newLoc.Y = dest.Y;

                        // Draw image if it exists
                        if (e.ImageIndex >= 0 && e.ImageIndex < EntityImages.Count)
                        {
						    // Rotation pivots on imageCenterPoint, taken from the constructor's
						    // image, or zero without one, whichever ImageIndex is drawn.
						    sb.Draw(this.EntityImages[e.ImageIndex], newLoc, this.EntityImageSources[e.ImageIndex], actualColor, e.CurrentRotation, this.imageCenterPoint, SpriteEffects.None, 0.0f);
                        }

                        // Draw text if we have any and a font
                        if (!string.IsNullOrEmpty(e.Text) && this.font != null)
                        {
                            // Text receives the scale directly, whereas the image scale is carried
                            // by newLoc's size.
                            sb.DrawString(this.font, e.Text, new Vector2(newLoc.X, newLoc.Y), actualColor, e.CurrentRotation, this.imageCenterPoint, e.CurrentScale, SpriteEffects.None, 0.0f);
                        }
					}
				}
			}
		}
	}
}
