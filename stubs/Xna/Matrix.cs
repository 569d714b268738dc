// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Matrix.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A 4x4 matrix for row vectors (v * M), right-handed, as XNA defines it.
	/// </summary>
	[Serializable]
	public struct Matrix : IEquatable<Matrix>
	{
		public float M11;
		public float M12;
		public float M13;
		public float M14;
		public float M21;
		public float M22;
		public float M23;
		public float M24;
		public float M31;
		public float M32;
		public float M33;
		public float M34;
		public float M41;
		public float M42;
		public float M43;
		public float M44;

		public Matrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
			float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
		{
			M11 = m11; M12 = m12; M13 = m13; M14 = m14;
			M21 = m21; M22 = m22; M23 = m23; M24 = m24;
			M31 = m31; M32 = m32; M33 = m33; M34 = m34;
			M41 = m41; M42 = m42; M43 = m43; M44 = m44;
		}

		public static Matrix Identity
		{
			get { return new Matrix(1f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f); }
		}

		/// <summary>
		/// In XNA, Right, Up, Backward and Forward also have setters, and Left and Down exist; here
		/// only Translation can be set.
		/// </summary>
		public Vector3 Right
		{
			get { return new Vector3(M11, M12, M13); }
		}

		public Vector3 Up
		{
			get { return new Vector3(M21, M22, M23); }
		}

		public Vector3 Backward
		{
			get { return new Vector3(M31, M32, M33); }
		}

		public Vector3 Forward
		{
			get { return new Vector3(-M31, -M32, -M33); }
		}

		public Vector3 Translation
		{
			get { return new Vector3(M41, M42, M43); }
			set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
		}

		public static Matrix CreateTranslation(Vector3 position)
		{
			return CreateTranslation(position.X, position.Y, position.Z);
		}

		public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition)
		{
			Matrix result = Identity;
			result.M41 = xPosition;
			result.M42 = yPosition;
			result.M43 = zPosition;
			return result;
		}

		public static Matrix CreateScale(Vector3 scales)
		{
			return CreateScale(scales.X, scales.Y, scales.Z);
		}

		public static Matrix CreateScale(float xScale, float yScale, float zScale)
		{
			Matrix result = Identity;
			result.M11 = xScale;
			result.M22 = yScale;
			result.M33 = zScale;
			return result;
		}

		public static Matrix CreateFromQuaternion(Quaternion quaternion)
		{
			float xx = quaternion.X * quaternion.X;
			float yy = quaternion.Y * quaternion.Y;
			float zz = quaternion.Z * quaternion.Z;
			float xy = quaternion.X * quaternion.Y;
			float zw = quaternion.Z * quaternion.W;
			float zx = quaternion.Z * quaternion.X;
			float yw = quaternion.Y * quaternion.W;
			float yz = quaternion.Y * quaternion.Z;
			float xw = quaternion.X * quaternion.W;
			Matrix result = Identity;
			result.M11 = 1f - 2f * (yy + zz);
			result.M12 = 2f * (xy + zw);
			result.M13 = 2f * (zx - yw);
			result.M21 = 2f * (xy - zw);
			result.M22 = 1f - 2f * (zz + xx);
			result.M23 = 2f * (yz + xw);
			result.M31 = 2f * (zx + yw);
			result.M32 = 2f * (yz - xw);
			result.M33 = 1f - 2f * (yy + xx);
			return result;
		}

		/// <summary>
		/// Roll about Z, then pitch about X, then yaw about Y.
		/// </summary>
		public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll)
		{
			return CreateFromQuaternion(Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll));
		}

		public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
		{
			Vector3 zAxis = Vector3.Normalize(cameraPosition - cameraTarget);
			Vector3 xAxis = Vector3.Normalize(Vector3.Cross(cameraUpVector, zAxis));
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			Matrix result;
			result.M11 = xAxis.X;
			result.M12 = yAxis.X;
			result.M13 = zAxis.X;
			result.M14 = 0f;
			result.M21 = xAxis.Y;
			result.M22 = yAxis.Y;
			result.M23 = zAxis.Y;
			result.M24 = 0f;
			result.M31 = xAxis.Z;
			result.M32 = yAxis.Z;
			result.M33 = zAxis.Z;
			result.M34 = 0f;
			result.M41 = -Vector3.Dot(xAxis, cameraPosition);
			result.M42 = -Vector3.Dot(yAxis, cameraPosition);
			result.M43 = -Vector3.Dot(zAxis, cameraPosition);
			result.M44 = 1f;
			return result;
		}

		public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
		{
			if (fieldOfView <= 0f || fieldOfView >= MathHelper.Pi)
			{
				throw new ArgumentOutOfRangeException("fieldOfView");
			}
			if (nearPlaneDistance <= 0f)
			{
				throw new ArgumentOutOfRangeException("nearPlaneDistance");
			}
			if (farPlaneDistance <= 0f)
			{
				throw new ArgumentOutOfRangeException("farPlaneDistance");
			}
			if (nearPlaneDistance >= farPlaneDistance)
			{
				throw new ArgumentOutOfRangeException("nearPlaneDistance");
			}
			float yScale = 1f / (float)Math.Tan(fieldOfView * 0.5f);
			float xScale = yScale / aspectRatio;
			Matrix result = new Matrix();
			result.M11 = xScale;
			result.M22 = yScale;
			result.M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
			result.M34 = -1f;
			result.M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
			return result;
		}

		/// <summary>
		/// XNA's Lerp, Negate, Add and Subtract, and the overloads of Transpose and Multiply that
		/// take ref arguments or a float, are absent; only Multiply with two ref matrices and the
		/// out result is here.
		/// </summary>
		public static Matrix Transpose(Matrix matrix)
		{
			return new Matrix(matrix.M11, matrix.M21, matrix.M31, matrix.M41, matrix.M12, matrix.M22, matrix.M32, matrix.M42,
				matrix.M13, matrix.M23, matrix.M33, matrix.M43, matrix.M14, matrix.M24, matrix.M34, matrix.M44);
		}

		public float Determinant()
		{
			float a = M33 * M44 - M34 * M43;
			float b = M32 * M44 - M34 * M42;
			float c = M32 * M43 - M33 * M42;
			float d = M31 * M44 - M34 * M41;
			float e = M31 * M43 - M33 * M41;
			float f = M31 * M42 - M32 * M41;
			return M11 * (M22 * a - M23 * b + M24 * c) - M12 * (M21 * a - M23 * d + M24 * e)
				+ M13 * (M21 * b - M22 * d + M24 * f) - M14 * (M21 * c - M22 * e + M23 * f);
		}

		public static Matrix Invert(Matrix matrix)
		{
			Matrix result;
			Invert(ref matrix, out result);
			return result;
		}

		public static void Invert(ref Matrix matrix, out Matrix result)
		{
			float m11 = matrix.M11, m12 = matrix.M12, m13 = matrix.M13, m14 = matrix.M14;
			float m21 = matrix.M21, m22 = matrix.M22, m23 = matrix.M23, m24 = matrix.M24;
			float m31 = matrix.M31, m32 = matrix.M32, m33 = matrix.M33, m34 = matrix.M34;
			float m41 = matrix.M41, m42 = matrix.M42, m43 = matrix.M43, m44 = matrix.M44;
			float a = m33 * m44 - m34 * m43;
			float b = m32 * m44 - m34 * m42;
			float c = m32 * m43 - m33 * m42;
			float d = m31 * m44 - m34 * m41;
			float e = m31 * m43 - m33 * m41;
			float f = m31 * m42 - m32 * m41;
			float c11 = m22 * a - m23 * b + m24 * c;
			float c12 = -(m21 * a - m23 * d + m24 * e);
			float c13 = m21 * b - m22 * d + m24 * f;
			float c14 = -(m21 * c - m22 * e + m23 * f);
			float inv = 1f / (m11 * c11 + m12 * c12 + m13 * c13 + m14 * c14);
			result.M11 = c11 * inv;
			result.M21 = c12 * inv;
			result.M31 = c13 * inv;
			result.M41 = c14 * inv;
			result.M12 = -(m12 * a - m13 * b + m14 * c) * inv;
			result.M22 = (m11 * a - m13 * d + m14 * e) * inv;
			result.M32 = -(m11 * b - m12 * d + m14 * f) * inv;
			result.M42 = (m11 * c - m12 * e + m13 * f) * inv;
			float g = m23 * m44 - m24 * m43;
			float h = m22 * m44 - m24 * m42;
			float i = m22 * m43 - m23 * m42;
			float j = m21 * m44 - m24 * m41;
			float k = m21 * m43 - m23 * m41;
			float l = m21 * m42 - m22 * m41;
			result.M13 = (m12 * g - m13 * h + m14 * i) * inv;
			result.M23 = -(m11 * g - m13 * j + m14 * k) * inv;
			result.M33 = (m11 * h - m12 * j + m14 * l) * inv;
			result.M43 = -(m11 * i - m12 * k + m13 * l) * inv;
			float n = m23 * m34 - m24 * m33;
			float o = m22 * m34 - m24 * m32;
			float p = m22 * m33 - m23 * m32;
			float q = m21 * m34 - m24 * m31;
			float r = m21 * m33 - m23 * m31;
			float s = m21 * m32 - m22 * m31;
			result.M14 = -(m12 * n - m13 * o + m14 * p) * inv;
			result.M24 = (m11 * n - m13 * q + m14 * r) * inv;
			result.M34 = -(m11 * o - m12 * q + m14 * s) * inv;
			result.M44 = (m11 * p - m12 * r + m13 * s) * inv;
		}

		public static void Multiply(ref Matrix matrix1, ref Matrix matrix2, out Matrix result)
		{
			Matrix a = matrix1;
			Matrix b = matrix2;
			result.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
			result.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
			result.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
			result.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
			result.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
			result.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
			result.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
			result.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
			result.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
			result.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
			result.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
			result.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
			result.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
			result.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
			result.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
			result.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
		}

		/// <summary>
		/// Splits the matrix into scale, rotation and translation; false when a scale is zero.
		/// </summary>
		public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
		{
			translation = new Vector3(M41, M42, M43);
			scale = new Vector3(
				(float)Math.Sqrt(M11 * M11 + M12 * M12 + M13 * M13),
				(float)Math.Sqrt(M21 * M21 + M22 * M22 + M23 * M23),
				(float)Math.Sqrt(M31 * M31 + M32 * M32 + M33 * M33));
			if (Determinant() < 0f)
			{
				scale.X = -scale.X;
			}
			if (scale.X == 0f || scale.Y == 0f || scale.Z == 0f)
			{
				rotation = Quaternion.Identity;
				return false;
			}
			Matrix m = Identity;
			m.M11 = M11 / scale.X; m.M12 = M12 / scale.X; m.M13 = M13 / scale.X;
			m.M21 = M21 / scale.Y; m.M22 = M22 / scale.Y; m.M23 = M23 / scale.Y;
			m.M31 = M31 / scale.Z; m.M32 = M32 / scale.Z; m.M33 = M33 / scale.Z;
			rotation = Quaternion.CreateFromRotationMatrix(m);
			return true;
		}

		public bool Equals(Matrix other)
		{
			return M11 == other.M11 && M12 == other.M12 && M13 == other.M13 && M14 == other.M14
				&& M21 == other.M21 && M22 == other.M22 && M23 == other.M23 && M24 == other.M24
				&& M31 == other.M31 && M32 == other.M32 && M33 == other.M33 && M34 == other.M34
				&& M41 == other.M41 && M42 == other.M42 && M43 == other.M43 && M44 == other.M44;
		}

		public override bool Equals(object obj)
		{
			return obj is Matrix && Equals((Matrix)obj);
		}

		public override int GetHashCode()
		{
			return M11.GetHashCode() + M12.GetHashCode() + M13.GetHashCode() + M14.GetHashCode()
				+ M21.GetHashCode() + M22.GetHashCode() + M23.GetHashCode() + M24.GetHashCode()
				+ M31.GetHashCode() + M32.GetHashCode() + M33.GetHashCode() + M34.GetHashCode()
				+ M41.GetHashCode() + M42.GetHashCode() + M43.GetHashCode() + M44.GetHashCode();
		}

		public override string ToString()
		{
			return "{ {M11:" + M11 + " M12:" + M12 + " M13:" + M13 + " M14:" + M14 + "} "
				+ "{M21:" + M21 + " M22:" + M22 + " M23:" + M23 + " M24:" + M24 + "} "
				+ "{M31:" + M31 + " M32:" + M32 + " M33:" + M33 + " M34:" + M34 + "} "
				+ "{M41:" + M41 + " M42:" + M42 + " M43:" + M43 + " M44:" + M44 + "} }";
		}

		/// <summary>
		/// Of XNA's operators, only * with two matrices, == and != are here; +, -, / and
		/// multiplying a matrix by a float are absent.
		/// </summary>
		public static Matrix operator *(Matrix matrix1, Matrix matrix2)
		{
			Matrix result;
			Multiply(ref matrix1, ref matrix2, out result);
			return result;
		}

		public static bool operator ==(Matrix matrix1, Matrix matrix2)
		{
			return matrix1.Equals(matrix2);
		}

		public static bool operator !=(Matrix matrix1, Matrix matrix2)
		{
			return !matrix1.Equals(matrix2);
		}
	}
}
