using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Moon_Engine
{
	/// <summary>
	/// Holds eye, center and up, rebuilds the view matrix whenever any of them is set through its
	/// property, and moves them each update according to the current mode.
	/// </summary>
	public class Camera
	{
        MoonEngine engine;
		#region Fields and Properties
		private Vector3 eye = new Vector3(10, 10, 10);
		public Matrix View { get { return view; } }
		private Vector3 center = new Vector3(0, 0, 0);
        private Vector3 up = new Vector3(0, 1, 0);
        public Movement movementToFollow;
		
		
		Matrix view;

		public Vector3 lastEye = new Vector3(10,10, 10);
		public Vector3 lastCenter = new Vector3(0, 0, 0);

		private float fov = MathHelper.ToRadians(35.0f); // 35 degrees

		public Matrix Projection { get { return projection; } }
		Matrix projection;

		private float znear = 1.0f;
		private float zfar = 10000.0f;
		
		public Vector3 maximumEyePos = Vector3.Zero;
		public Vector3 minimumEyePos = Vector3.Zero;
		bool mousePitchYaw = true;
        bool mousePanTilt = true;

        public Vector3 desiredFollowDistance = Vector3.Zero;
        public Vector3 followDistance = Vector3.Zero;
        public Vector3 followDistanceVelocity = Vector3.Zero;

		private Vector3 desiredEye = Vector3.Zero;
		private Vector3 velocity = Vector3.Zero;
		private Vector3 desiredCenter = Vector3.Zero;
		private float stiffness = 2000.0f;
		private float damping = 60.0f;
		public Curve3D curveEye = new Curve3D();
		public Curve3D curveCenter = new Curve3D();

		public enum modes
		{
			chase,
			tunnel,
			mouselook,
			scripted,
			stationary,
			curves
		}
		
		public modes currentMode;
		
		private Vector3 oldDesiredCenter = Vector3.Zero;
		private Vector3 nudgeCenteringForce = Vector3.Zero;
		private Vector3 nudgeOffset = Vector3.Zero;
		private Vector3 nudgeVelocity = Vector3.Zero;
		private Vector3 nudgeForce = Vector3.Zero;
		private Vector3 nudgeMax = new Vector3(10,10,10);

		private enum tunnelStates
		{
			UNINITIALIZED,
			RUNNING
		}
		private enum centerStates
		{
			UNINITIALIZED,
			ON_DISTANCE,
			GOING_TO_DISTANCE,
			ON_SUBJECT,
			START_GOING_TO_SUBJECT,
			GOING_TO_SUBJECT,
			ARRIVED_AT_SUBJECT
		}
		private centerStates centerState;
		public float curveTime;
		
		
		public Vector3 Up
		{
			get { return up; }
			set { up = value; ComputeView(); }
		}
		public Vector3 Center
		{
			get { return center; }
			set { center = value; ComputeView(); }
		}
		public Vector3 Eye
		{
			get { return eye; }
			set { eye = value; ComputeView(); }
		}
		public Vector3 DesiredEye
		{
			get { return desiredEye; }

		}
		
		public float ZNear
		{
			get { return znear; }
			set { znear = value; ComputeProjection(); }
		}
		public float ZFar
		{
			get { return zfar; }
			set { zfar = value; ComputeProjection(); }
		}
		public bool MousePitchYaw
		{
			get { return mousePitchYaw; }
			set { mousePitchYaw = value; }
		}
        public bool MousePanTilt
        {
            get { return mousePanTilt; }
            set { mousePanTilt = value; }
        }
		public float FieldOfView
		{
			get { return fov; }
			set { fov = value; ComputeProjection(); }
		}
		public float Stiffness
		{
			get { return stiffness; }
			set { stiffness = value; }
		}
		public float Damping
		{
			get { return damping; }
			set { damping = value; }
		}

		#endregion

		#region Camera Constructor and Initializer

		public Camera(MoonEngine engine)
		{
            this.engine = engine;
		}

		public void Initialize()
		{
			// Projection needs the graphics device, so Initialize must run after the device exists
			// or the projection stays unset.
			ComputeView();
			ComputeProjection();

			lastMouseState = Mouse.GetState();
			lastGamePadState = GamePad.GetState(PlayerIndex.One);

            // Tunnel mode only moves the camera once SetFollow has supplied a Movement.
            currentMode = modes.tunnel;
			

			maximumEyePos = new Vector3(120, 120, 0);
			minimumEyePos = new Vector3(-120, -120, 0);
		}
	
		#endregion

		#region Update and methods that move the camera in each Update()
		private void ComputeView()
		{
			view = Matrix.CreateLookAt(eye, center, up);
		}

		public void ComputeProjection()
		{
			// Without a device there is no viewport aspect ratio, so the projection is left as it
			// was.
			if (engine.game.GraphicsDevice != null) {
				projection = Matrix.CreatePerspectiveFieldOfView(fov, engine.game.GraphicsDevice.Viewport.AspectRatio, znear, zfar);
			}
		}

		public void SetBoundaries(Vector3 lower, Vector3 upper)
		{
			minimumEyePos = lower;
			maximumEyePos = upper;
		}

		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		public void Update(GameTime gameTime)
		{
			// Previous positions are saved before the mode moves the camera, so callers can
			// compare frames.
			lastCenter = Center;
			lastEye = Eye;
			// Scripted and stationary modes have no case here, so the camera stays where it was
			// placed.
			switch (currentMode)
			{
				case modes.chase:
                    chase(gameTime);
                    break;
                case modes.tunnel:
                    tunnel(gameTime);
                    break;
                case modes.mouselook:
					mouseLook(gameTime);
					break;
				case modes.curves:
                    curves(gameTime);
					break;
			}
		}
		#endregion
			
		#region Keyboard, GamePad, and Mouse states
        MouseState lastMouseState;
		GamePadState lastGamePadState;
		
		private void mouseLook(GameTime gameTime)
		{
			MouseState currentMouseState = Mouse.GetState();

			if (mousePitchYaw)
			{
				// Requiring the button down on both this and the last frame avoids a jump from a
				// stale last position on the first pressed frame.
				if (currentMouseState.LeftButton == ButtonState.Pressed && lastMouseState.LeftButton == ButtonState.Pressed)
				{
					float pitchAngle = (currentMouseState.Y - lastMouseState.Y);
					// Pixels become radians at 0.005, so a 100 pixel drag turns the eye by 0.5
					// radians around the center.
					Pitch(-pitchAngle * .005f);

					float yawAngle = (currentMouseState.X - lastMouseState.X);
					Yaw(yawAngle * .005f);
				}
			}
			if (mousePanTilt )
			{
				if (currentMouseState.RightButton == ButtonState.Pressed && lastMouseState.RightButton == ButtonState.Pressed)
				{
					float tiltAngle = (currentMouseState.Y - lastMouseState.Y);
					// Pan and tilt use half the sensitivity of orbiting and turn the center around
					// the eye instead.
					Tilt(tiltAngle * .0025f);

					float panAngle = (currentMouseState.X - lastMouseState.X);
					Pan(panAngle * .0025f);
				}
			}
			// Saved every frame, even when no button is down, so the next delta starts from the
			// current cursor.
			lastMouseState = currentMouseState;
		}
		#endregion

        public void ResetCurves()
        {
            curveTime = 0;
            curveCenter.Reset();
            curveEye.Reset();
        }

        
        private void curves(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Curve time keeps growing until ResetCurves sets it back to 0.
            curveTime += elapsed;
            this.Eye = curveEye.GetPointOnCurve(curveTime);
            this.Center = curveCenter.GetPointOnCurve(curveTime);
                
            ComputeView();
        }

        public Vector3 lerp(Vector3 a, Vector3 b, float totalTime, float currentTime)
        {
            return a + ((b - a) * (currentTime / totalTime));
        }
        

		private void chase(GameTime gameTime)
		{
			// Places the eye 10 above and 50 in front of the center along +Z; the center itself is
			// not changed here.
			Matrix camTransform = Matrix.CreateTranslation(new Vector3(0, 10, 50)) * Matrix.CreateTranslation(Center);

			Eye = camTransform.Translation;
		}

        private void tunnel(GameTime gameTime)
        {
			if (movementToFollow != null)
			{
				Vector3 offset = new Vector3(0, 0, -100);
				// The camera looks at a point 100 units ahead along -Z of the followed object.
				Center = movementToFollow.position + offset;

				Vector3 p = movementToFollow.position + followDistance;

				// The eye tracks the target only in depth and is pinned to the X and Y axes before
				// the nudge is added.
				eye.Z = p.Z;
				eye.Y = 0;
				eye.X = 0;

				eye = eye + calcNudgeVelocity(gameTime);

					ComputeView();
			}
			
		}

		private void setDesiredCenter(Vector3 newDesiredCenter)
		{
			desiredCenter = newDesiredCenter;
		}
		

		private Vector3 calcNudgeVelocity(GameTime gameTime)
		{
            // Drag factor from frame time; at 60 fps it is about 0.983, and a frame of one second
            // or longer stops or reverses the velocity.
            float dragFactor = 1 - (float)gameTime.ElapsedGameTime.TotalSeconds;
                
            nudgeVelocity += ((nudgeForce + nudgeCenteringForce) * (float)gameTime.ElapsedGameTime.TotalSeconds);
			nudgeOffset += (nudgeVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);
			// The nudge force lasts one update; afterwards only the spring pulling the offset back
			// to zero acts.
			nudgeForce = Vector3.Zero;
			nudgeCenteringForce = new Vector3(-nudgeOffset.X, -nudgeOffset.Y, -nudgeOffset.Z);
			nudgeVelocity.X *= dragFactor;
			nudgeVelocity.Y *= dragFactor;
			nudgeVelocity.Z *= dragFactor;
			
			// Each axis is clamped to nudgeMax keeping its sign, so an offset of -14 becomes -10.
			if (Math.Abs(nudgeOffset.X) > nudgeMax.X)
			{
				nudgeOffset.X = nudgeMax.X * nudgeOffset.X / Math.Abs(nudgeOffset.X);
			}
			if (Math.Abs(nudgeOffset.Y) > nudgeMax.Y)
			{
				nudgeOffset.Y = nudgeMax.Y * nudgeOffset.Y / Math.Abs(nudgeOffset.Y);
			}
			if (Math.Abs(nudgeOffset.Z) > nudgeMax.Z)
			{
				nudgeOffset.Z = nudgeMax.Z * nudgeOffset.Z / Math.Abs(nudgeOffset.Z);
			}
			return nudgeOffset;
		}
        
		public void nudgeTunnelCam(Vector3 force)
		{
			// The initial centering force is a third of the push, opposite to it, which softens
			// the first frame of the nudge.
			nudgeCenteringForce = new Vector3(-force.X / 3f, -force.Y / 3f, -force.Z / 3f);
			nudgeForce = force;
			// Only the distance states move to START_GOING_TO_SUBJECT; other center states are
			// left alone.
			if (centerState == centerStates.ON_DISTANCE || centerState == centerStates.GOING_TO_DISTANCE)
			{
				centerState = centerStates.START_GOING_TO_SUBJECT;
			}
		}

		public void SetFollowDistance(Vector3 distance)
		{
			desiredFollowDistance = distance;
			followDistance = distance;
		}


        public void SetFollow(Movement movement)
        {
            movementToFollow = movement;
        }

        #region rotation methods that move the camera
        public void Pitch(float angle)
        {
            // Code based on algorithms provided by TAs in class and on the web:
            // http://www.j3d.org/matrix_faq/matrfaq_latest.html#Q36 "Can I do this operation with quaternions?"

            // First, find the vector pointing from the camera center to the eye,
            // and a vector that is perpindicular to the new up vector and the old
            // vector pointing from center to eye.
            Vector3 centerToEye = eye - center;
            // A zero cross product means up and the view direction are parallel, so the X axis is
            // used instead.
            Vector3 perpendicularVector = Vector3.Cross(up, centerToEye);

            // Handle case where vectors are parallell by
            // a) Checking if we should not use them at all (zero-length)
            // b) Selecting a 'random' vector that is guaranteed to be perpendicular to the other one.
            float perpendicularVectorLengthSquared = perpendicularVector.LengthSquared();
            if (perpendicularVectorLengthSquared > 0.0f)
            {
                // Vectors are not parallell, normalize perpendicular vector       
                perpendicularVector.Normalize();
            }
            else
            {
                // Vectors are parallell. We cannot determine the perpendicular vector like
                // in the non-degenerate case, so we find one that is guaranteed to be perpendicular
                // based upon the direction of the UP vector
                perpendicularVector = new Vector3(1, 0, 0);
            }

            // Create matrices we need for pitching
            Matrix translateToOriginMatrix = Matrix.CreateTranslation(-center); // Center of rotation is the Center
            // Translating to the center first makes the eye orbit around the center instead of the
            // world origin.
            Matrix pitchMatrix = Matrix.CreateFromAxisAngle(perpendicularVector, angle);
            Matrix translateBackMatrix = Matrix.CreateTranslation(center);

            // Concatenate matrices into one complete transformation matrix
            // order of transformation must be ABC because of matrix multiplication rules
            Matrix transformMatrix = translateToOriginMatrix * pitchMatrix * translateBackMatrix;

            // Rotate the eye to new position
            // note that we should not rotate the center since it is the center of rotation
            // and would not get rotated
            eye = Vector3.Transform(eye, transformMatrix);

            // Recalculate view matrix
            ComputeView();

            // up vector is not affected by pitching, so we do not recalculate it
        }

        public void Yaw(float angle)
        {
            // Code based on algorithms provided by TAs in class and on the web:
            // http://www.j3d.org/matrix_faq/matrfaq_latest.html#Q36 "Can I do this operation with quaternions?"

            // Yawing follows the algorithm for pitching,
            // but we calculate the horizontal vector instead of the vertical one, and
            // rotate around the up axis

            // Find the centerToEye vector as above
            Vector3 centerToEye = eye - center;

            // Do a cross product between the centerToEye and up vectors to get the horizontal 
            // vector that the eye would spin around when yawing.
            // We call this the perpendicular vector as this vector is always perpendicular to the up axis.
            Vector3 perpendicularVector = Vector3.Cross(up, centerToEye);

            // The horizontal rotation axis is perpendicular to the perpendicular vector above and CenterToEye
            Vector3 horizontalRotationAxis = Vector3.Cross(centerToEye, perpendicularVector);

            // Check horizontal rotation axis and adjust if ZeroVector as in Pitching case
            float horizontalRotationAxisLengthSquared = horizontalRotationAxis.LengthSquared();
            if (horizontalRotationAxisLengthSquared > 0.0f)
            {
                horizontalRotationAxis.Normalize();
            }
            else
            {
                // When the axis is degenerate, world up is used as the yaw axis.
                horizontalRotationAxis = new Vector3(0, 1, 0);
            }

            // Create matrices we need for yawing
            Matrix translateToOriginMatrix = Matrix.CreateTranslation(-center); // Center of rotation is the center
            Matrix yawMatrix = Matrix.CreateFromAxisAngle(horizontalRotationAxis, angle);
            Matrix translateBackMatrix = Matrix.CreateTranslation(center);

            // Concatenate matrices into one complete transformation matrix
            // order of transformation must be ABC because of matrix multiplication rules
            Matrix transformMatrix = translateToOriginMatrix * yawMatrix * translateBackMatrix;

            // Apply rotation transformation to the eye
            eye = Vector3.Transform(eye, transformMatrix);

            // Recalculate view matrix
            ComputeView();

            // up vector is not affected by yawing, so we do not recalculate it
        }

        public void Tilt(float angle)
        {
            // Code based on algorithms provided by TAs in class and on the web:
            // http://www.j3d.org/matrix_faq/matrfaq_latest.html#Q36 "Can I do this operation with quaternions?"

            // First, find the vector pointing from the camera center to the eye,
            // and a vector that is perpindicular to the new up vector and the old
            // vector pointing from center to eye.
            Vector3 centerToEye = eye - center;
            Vector3 perpendicularVector = Vector3.Cross(up, centerToEye);

            // Handle case where vectors are parallell by
            // a) Checking if we should not use them at all (zero-length)
            // b) Selecting a 'random' vector that is guaranteed to be perpendicular to the other one.
            float perpendicularVectorLengthSquared = perpendicularVector.LengthSquared();
            if (perpendicularVectorLengthSquared > 0.0f)
            {
                // Vectors are not parallell, normalize perpendicular vector
                perpendicularVector.Normalize();
            }
            else
            {
                // Vectors are parallell. We cannot determine the perpendicular vector like
                // in the non-degenerate case, so we find one that is guaranteed to be perpendicular
                // based upon the direction of the UP vector
                perpendicularVector = new Vector3(1, 0, 0);
            }

            // Create matrices we need for tilting
            Matrix translateToOriginMatrix = Matrix.CreateTranslation(-eye); // Center of rotation is the eye
            // Here the rotation is around the eye, so the eye stays put and the center swings.
            Matrix tiltMatrix = Matrix.CreateFromAxisAngle(perpendicularVector, angle);
            Matrix translateBackMatrix = Matrix.CreateTranslation(eye);

            // Concatenate matrices into one complete transformation matrix
            // order of transformation must be ABC because of matrix multiplication rules
            Matrix transformMatrix = translateToOriginMatrix * tiltMatrix * translateBackMatrix;

            // Set new center position by rotating the old one
            // note that the eye is not changed as it is center of rotation
            center = Vector3.Transform(center, transformMatrix);

            // Recalculate view matrix
            ComputeView();

            // up vector is not affected by tilting, so we do not recalculate it
        }

        public void Pan(float angle)
        {
            // Code based on algorithms provided by TAs in class and on the web:
            // http://www.j3d.org/matrix_faq/matrfaq_latest.html#Q36 "Can I do this operation with quaternions?"

            // Panning follows the algorithm for tilting,
            // but we calculate the horizontal vector instead of the vertical one, and
            // rotate around the up axis

            // Find the centerToEye vector as above
            Vector3 centerToEye = eye - center;

            // Do a cross product between the centerToEye and up vectors to get the horizontal 
            // vector that the eye would spin around when yawing.
            // We call this the perpendicular vector as this vector is always perpendicular to the up axis.
            Vector3 perpendicularVector = Vector3.Cross(up, centerToEye);

            // The horizontal rotation axis is perpendicular to the perpendicular vector above and centerToEye
            Vector3 horizontalRotationAxis = Vector3.Cross(centerToEye, perpendicularVector);

            // Check horizontal rotation axis and adjust if ZeroVector as in Pitching case
            float horizontalRotationAxisLengthSquared = horizontalRotationAxis.LengthSquared();
            if (horizontalRotationAxisLengthSquared > 0.0f)
            {
                horizontalRotationAxis.Normalize();
            }
            else
            {
                horizontalRotationAxis = new Vector3(0, 1, 0);
            }

            // Create matrices we need for panning
            Matrix translateToOriginMatrix = Matrix.CreateTranslation(-eye); // Center of rotation is the eye
            Matrix yawMatrix = Matrix.CreateFromAxisAngle(horizontalRotationAxis, angle);
            Matrix translateBackMatrix = Matrix.CreateTranslation(eye);

            // Concatenate matrices into one complete transformation matrix
            // order of transformation must be ABC because of matrix multiplication rules
            Matrix transformMatrix = translateToOriginMatrix * yawMatrix * translateBackMatrix;

            // Set new center position by rotating the old one
            // note that the eye is not changed as it is center of rotation
            center = Vector3.Transform(center, transformMatrix);

            // Recalculate view matrix
            ComputeView();

            // up vector is not affected by panning, so we do not recalculate it
        }
        #endregion

        #region move and rotate camera independent of current direction
        /// <summary>
        /// Moves camera ignoring current up vector
        /// </summary>
        /// <param name="distance">Distance to move. Negative values move backwards</param>
        public void MoveXZ(float distance)
        {
            // The eye and the center move by the same vector, so the viewing direction stays the
            // same.
            Vector3 direction = center - eye;
            direction.Y = 0; // we do not want to move upwards
            // If the view points straight up or down this vector is zero and normalizing it gives
            // NaN.
            direction.Normalize(); // we only want to move x or z
            eye = eye + direction * distance; // move eye
            center = center + direction * distance; // move center
            ComputeView();
        }
        #endregion
    }
}
