/*
 * Computes harmonic amplitudes of one captured voltage or current channel. GetFFT cuts the
 * channel's samples into consecutive windows of one fundamental period each and resamples each
 * window to 512 points with Interpolate. It transforms each window with the real-input FFT chain
 * FFT512 → FFT256 → FFT128 → FFT64, and GetAmpFreq adds per-bin RMS amplitudes into a running
 * buffer. Every transform writes the halfcomplex layout: the real part of bin k sits at slot k and
 * its imaginary part at slot N − k. GetFFT sets the static fields m_BufferSize, m_BufferTimeInS
 * and m_NumOfResults before ConvertIdx and GetAmpFreq read them, so those helpers depend on GetFFT
 * running first.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PmmDriver.Logging;

namespace PmmDriver
{
    public static class FFT
    {
        #region FFT
        /// <summary>
        /// Interpolate and GetAmpFreq use this length and it sizes the resampled window, but FFT512
        /// hard-codes its offsets for 512, so the two must agree.
        /// </summary>
        static int FFT_SIZE = 512;

        /// <summary>
        /// Combine factors for FFT128: loop step i reads entry i and the mirrored entry 32 − i, and
        /// uses them as the real and imaginary multipliers of the rotation applied to the odd
        /// half's bin i. The table runs from 1 at index 0 down to 0 at its last index, and the loop
        /// reads only indices 1 to 31.
        /// </summary>
        static readonly double[] K_RE32 = { 1d, 0.9987954562051724,
            0.9951847266721969, 0.989176509964781, 0.9807852804032304, 0.970031253194544,
            0.9569403357322088, 0.9415440651830208, 0.9238795325112867, 0.9039892931234433,
            0.881921264348355, 0.8577286100002721, 0.8314696123025452, 0.8032075314806449,
            0.773010453362737, 0.7409511253549591, 0.7071067811865476, 0.6715589548470184,
            0.6343932841636455, 0.5956993044924334, 0.5555702330196022, 0.5141027441932218,
            0.47139673682599764, 0.4275550934302821, 0.3826834323650898, 0.33688985339222005,
            0.2902846772544624, 0.2429801799032639, 0.19509032201612828, 0.14673047445536175,
            0.0980171403295606, 0.049067674327418015, 0d };

        /// <summary>
        /// Combine factors for FFT256, read the same way as K_RE32 with the mirror index 64 − i.
        /// </summary>
        static readonly double [] K_RE64 = { 1d, 0.9996988186962042,
            0.9987954562051724, 0.9972904566786902, 0.9951847266721969, 0.99247953459871,
            0.989176509964781, 0.9852776423889412, 0.9807852804032304, 0.9757021300385286,
            0.970031253194544, 0.9637760657954398, 0.9569403357322088, 0.9495281805930367,
            0.9415440651830208, 0.9329927988347388, 0.9238795325112867, 0.9142097557035307,
            0.9039892931234433, 0.8932243011955153, 0.881921264348355, 0.8700869911087115,
            0.8577286100002721, 0.8448535652497071, 0.8314696123025452, 0.8175848131515837,
            0.8032075314806449, 0.7883464276266062, 0.773010453362737, 0.7572088465064846,
            0.7409511253549591, 0.7242470829514669, 0.7071067811865476, 0.6895405447370669,
            0.6715589548470184, 0.6531728429537768, 0.6343932841636455, 0.6152315905806268,
            0.5956993044924334, 0.5758081914178453, 0.5555702330196022, 0.5349976198870973,
            0.5141027441932218, 0.49289819222978404, 0.47139673682599764, 0.4496113296546066,
            0.4275550934302821, 0.40524131400498986, 0.3826834323650898, 0.35989503653498817,
            0.33688985339222005, 0.31368174039889146, 0.2902846772544624, 0.26671275747489837,
            0.2429801799032639, 0.2191012401568698, 0.19509032201612828, 0.17096188876030122,
            0.14673047445536175, 0.1224106751992162, 0.0980171403295606, 0.07356456359966743,
            0.049067674327418015, 0.024541228522912288, 0d };

        /// <summary>
        /// Combine factors for FFT512, read the same way with the mirror index 128 − i.
        /// </summary>
        static readonly double[] K_RE128 = { 1d, 0.9999247018391445, 0.9996988186962042, 0.9993223845883495, 0.9987954562051724, 0.9981181129001492, 0.9972904566786902, 0.996312612182778, 0.9951847266721969, 0.9939069700023561, 0.99247953459871, 0.99090263542778, 0.989176509964781, 0.9873014181578584, 0.9852776423889412, 0.9831054874312163, 0.9807852804032304, 0.9783173707196277, 0.9757021300385286, 0.9729399522055602, 0.970031253194544, 0.9669764710448521, 0.9637760657954398, 0.9604305194155658, 0.9569403357322088, 0.9533060403541939, 0.9495281805930367, 0.9456073253805213, 0.9415440651830208, 0.937339011912575, 0.9329927988347388, 0.9285060804732156, 0.9238795325112867, 0.9191138516900578, 0.9142097557035307, 0.9091679830905224, 0.9039892931234433, 0.8986744656939538, 0.8932243011955153, 0.8876396204028539, 0.881921264348355, 0.8760700941954066, 0.8700869911087115, 0.8639728561215867, 0.8577286100002721, 0.8513551931052652, 0.8448535652497071, 0.8382247055548381, 0.8314696123025452, 0.8245893027850253, 0.8175848131515837, 0.8104571982525948, 0.8032075314806449, 0.7958369046088836, 0.7883464276266062, 0.7807372285720945, 0.773010453362737, 0.765167265622459, 0.7572088465064846, 0.7491363945234594, 0.7409511253549591, 0.7326542716724128, 0.7242470829514669, 0.7157308252838187, 0.7071067811865476, 0.6983762494089728, 0.6895405447370669, 0.680600997795453, 0.6715589548470184, 0.6624157775901718, 0.6531728429537768, 0.6438315428897915, 0.6343932841636455, 0.6248594881423863, 0.6152315905806268, 0.6055110414043255, 0.5956993044924334, 0.5857978574564389, 0.5758081914178453, 0.5657318107836132, 0.5555702330196022, 0.5453249884220465, 0.5349976198870973, 0.524589682678469, 0.5141027441932218, 0.5035383837257176, 0.49289819222978404, 0.4821837720791228, 0.47139673682599764, 0.46053871095824, 0.4496113296546066, 0.43861623853852766, 0.4275550934302821, 0.4164295600976372, 0.40524131400498986, 0.3939920400610481, 0.3826834323650898, 0.37131719395183754, 0.35989503653498817, 0.34841868024943456, 0.33688985339222005, 0.3253102921622629, 0.31368174039889146, 0.3020059493192281, 0.2902846772544624, 0.2785196893850531, 0.26671275747489837, 0.25486565960451457, 0.2429801799032639, 0.2310581082806711, 0.2191012401568698, 0.20711137619221856, 0.19509032201612828, 0.18303988795514095, 0.17096188876030122, 0.15885814333386145, 0.14673047445536175, 0.1345807085071262, 0.1224106751992162, 0.11022220729388306, 0.0980171403295606, 0.0857973123444399, 0.07356456359966743, 0.06132073630220858, 0.049067674327418015, 0.03680722294135883, 0.024541228522912288, 0.012271538285719925, 0d };
        
        /// <summary>
        /// Resampling modes for Interpolate; GetFFT requests INTERP_PARABOLIC.
        /// </summary>
        enum INTERP_TYPES
        {
            INTERP_LINEAR,
            INTERP_PARABOLIC,
        }

        /// <summary>
        /// Multipliers for FFT64's second pass. They are applied in pairs such as k995 with k098,
        /// one as the real factor and the other as the imaginary factor of a row's rotation.
        /// </summary>
        const double k471 =  0.471396736825997648556387625905254377657115562252610252349;
        const double k881 =  0.881921264348355029712756863660388349508442621249201716799;
        const double k290 = 0.290284677254462367636192375817395274691476278234703283189;
        const double k956 = 0.956940335732208864935797886980269969482849206594851598827;
        const double k555 = 0.555570233019602224742830813948532874374937190754804045924;
        const double k831 = 0.831469612302545237078788377617905756738560811987249963446;
        const double k995 = 0.995184726672196886244836953109479921575474869638349215272;
        const double k098 = 0.098017140329560601994195563888641845861136673284093834085;
        const double k773 = 0.773010453362736960810906609758469800971041293670414238940;
        const double k634 = 0.634393284163645498215171613225493370675687095806594141647;
        const double k980 = 0.980785280403230449126182236134239036973933730893336095002;
        const double k195 = 0.195090322016128267848284868477022240927691617751954807086;
        const double k382 = 0.382683432365089771728459984030398866761344562485627041433;	/* sin(2PI/16) */
        const double k923 = 0.923879532511286756128183189396788286822416625863642486115;	/* cos(2PI/16) */
        const double k707 = 0.707106781186547524400844362104849039284835937688474036588;	/* 1/sqrt(2) */
        const double PI = Math.PI;

        /// <summary>
        /// Length of the channel's sample list, set by GetFFT; ConvertIdx wraps negative offsets by
        /// it.
        /// </summary>
        static int m_BufferSize;
        /// <summary>
        /// Capture duration derived in GetFFT; it is used only to compute samples per period.
        /// </summary>
        static double m_BufferTimeInS;
        /// <summary>
        /// Number of harmonic bins GetAmpFreq reads (0 to 50 after GetFFT sets 51); it also sizes
        /// GetFFT's accumulation buffer.
        /// </summary>
        static int m_NumOfResults;

        /// <summary>
        /// Decimation-in-time step: the samples at even positions (stride 2·jump from inp_begin)
        /// are transformed into the first 256 output slots, and the odd ones (from inp_begin +
        /// jump) into the next 256. The two halfcomplex halves are then merged in place into one
        /// 512-point halfcomplex result.
        /// </summary>
        private static void FFT512(int jump, in double[] inp, ref double[] reoutput, int inp_begin, int reoutput_begin)
        {
            int i = 0;
            int mid = 256;
            double t;
            FFT256(2 * jump, inp, ref reoutput, inp_begin, reoutput_begin);
            FFT256(2 * jump, inp, ref reoutput, inp_begin + jump, reoutput_begin + mid);
            // The odd half's bin 0 sits at +256, the same slot that receives the Nyquist real
            // part, so it is read before that slot is overwritten.
            t = reoutput[reoutput_begin];
            reoutput[reoutput_begin] = t + reoutput[reoutput_begin + mid];
            reoutput[reoutput_begin + 256] = t - reoutput[reoutput_begin + mid];

            // Bins i and 256 − i are done together because they share the same four slots. For i =
            // 1: even real is +1, even imaginary +255, odd real +257, odd imaginary +511.
            // Afterwards +1 and +511 hold bin 1, and +255 and +257 hold bin 255.
            for (i = 1; i < 128; i++)
            {
                double a1 = K_RE128[i]; double a2 = K_RE128[128 - i];
                double f1r = reoutput[reoutput_begin + mid + i]; double f1i = reoutput[reoutput_begin + mid + 256 - i];
                // Complex product of the odd half's bin i with (a1 − i·a2).
                double wmpr = a1 * f1r + a2 * f1i; double wmpi = a1 * f1i - a2 * f1r;
                double f0r = reoutput[reoutput_begin + i]; double t1 = f0r + wmpr; double t2 = f0r - wmpr;
                reoutput[reoutput_begin + i] = t1;
                // Slot 256 − i still holds the even half's imaginary part; it must be read before
                // t2 overwrites it.
                f0r = reoutput[reoutput_begin + 256 - i];
                reoutput[reoutput_begin + 256 - i] = t2;
                t1 = f0r + wmpi; t2 = wmpi - f0r;
                reoutput[reoutput_begin + 256 + mid - i] = t1;
                reoutput[reoutput_begin + 256 + i] = t2;
            }
            // Bin 128 is skipped by the loop. For i = 128 the tables would give a1 = 0 and a2 = 1,
            // so wmpi = −f1r. The even half's Nyquist real is already in place at +128, so only
            // the odd half's value at +384 needs its sign flipped.
            reoutput[reoutput_begin + 384] = -reoutput[reoutput_begin + 384];
        }

        /// <summary>
        /// Same merge as FFT512 at half size: two FFT128 calls on the interleaved samples, then an
        /// in-place combine using K_RE64.
        /// </summary>
        private static void FFT256(int jump, in double[] inp, ref double[] reoutput, int inp_begin, int reoutput_begin)
        {
            int i = 0;
            int mid = 128;
            double t;
            FFT128(2 * jump, inp, ref reoutput, inp_begin, reoutput_begin);
            FFT128(2 * jump, inp, ref reoutput, inp_begin + jump, reoutput_begin + mid);
            t = reoutput[reoutput_begin];
            reoutput[reoutput_begin] = t + reoutput[reoutput_begin + mid];
            reoutput[reoutput_begin + 128] = t - reoutput[reoutput_begin + mid];

            for (i = 1; i < 64; i++)
            {
                double a1 = K_RE64[i]; double a2 = K_RE64[64 - i];
                double f1r = reoutput[reoutput_begin + mid + i]; double f1i = reoutput[reoutput_begin + mid + 128 - i];
                double wmpr = a1 * f1r + a2 * f1i; double wmpi = a1 * f1i - a2 * f1r;
                double f0r = reoutput[reoutput_begin + i]; double t1 = f0r + wmpr; double t2 = f0r - wmpr;
                reoutput[reoutput_begin + i] = t1;
                f0r = reoutput[reoutput_begin + 128 - i];
                reoutput[reoutput_begin + 128 - i] = t2;
                t1 = f0r + wmpi; t2 = wmpi - f0r;
                reoutput[reoutput_begin + 128 + mid - i] = t1;
                reoutput[reoutput_begin + 128 + i] = t2;
            }
            // Bin 64's imaginary slot; same sign fix as FFT512's bin 128.
            reoutput[reoutput_begin + 192] = -reoutput[reoutput_begin + 192];
        }

        /// <summary>
        /// Same merge at 128 points, built from two FFT64 calls and K_RE32.
        /// </summary>
        private static void FFT128(int jump, in double[] inp, ref double[] reoutput, int inp_begin, int reoutput_begin)
        {
            int i = 0;
            int mid = 64;
            double t;
            FFT64(2 * jump, inp, ref reoutput, inp_begin, reoutput_begin);
            FFT64(2 * jump, inp, ref reoutput, inp_begin + jump, reoutput_begin + mid);
            t = reoutput[reoutput_begin];
            reoutput[reoutput_begin] = t + reoutput[reoutput_begin + mid];
            reoutput[reoutput_begin + 64] = t - reoutput[reoutput_begin + mid];

            for (i = 1; i < 32; i++)
            {
                double a1 = K_RE32[i]; double a2 = K_RE32[32 - i];
                double f1r = reoutput[reoutput_begin + mid + i]; double f1i = reoutput[reoutput_begin + mid + 64 - i];
                double wmpr = a1 * f1r + a2 * f1i; double wmpi = a1 * f1i - a2 * f1r;
                double f0r = reoutput[reoutput_begin + i]; double t1 = f0r + wmpr; double t2 = f0r - wmpr;
                reoutput[reoutput_begin + i] = t1;
                f0r = reoutput[reoutput_begin + 64 - i];
                reoutput[reoutput_begin + 64 - i] = t2;
                t1 = f0r + wmpi; t2 = wmpi - f0r;
                reoutput[reoutput_begin + 64 + mid - i] = t1;
                reoutput[reoutput_begin + 64 + i] = t2;
            }
            // Bin 32's imaginary slot; same sign fix as the larger sizes.
            reoutput[reoutput_begin + 96] = -reoutput[reoutput_begin + 96];
        }

        /// <summary>
        /// Base case of the chain: a 64-point real transform done as 8 × 8. The first pass takes an
        /// 8-point transform of each row (row, row + 8, …, row + 56 at stride jump). The second
        /// pass rotates the row results and runs an 8-point transform across the rows, writing all
        /// 64 halfcomplex slots. Called from FFT512 with jump 1, it runs with jump 8.
        /// </summary>
        private static void FFT64(int jump, in double[] inp, ref double[] reoutput, int inp_begin, int reoutput_begin)
        {
            // Per-row first-pass results: s0 and s4 hold bins 0 and 4 of each row, which are real
            // for real input; s1 to s3 hold the complex bins 1 to 3.
            double[] s0 = new double[8];
            double[] s4 = new double[8];
            double[] s1r = new double[8]; double[] s1i = new double[8];
            double[] s2r = new double[8]; double[] s2i = new double[8];
            double[] s3r = new double[8]; double[] s3i = new double[8];

            // first pass: 8-point transform of each of the 8 interleaved rows
            for (int row = 0; row < 8; row++)
            {
                // Offsets n and n + 4 of the row (32·jump apart) are paired first, so the sums and
                // differences form the first butterfly stage.
                int b = inp_begin + row * jump;
                double x0 = inp[b];
                double x1 = inp[b + 32 * jump];
                double sum1 = x0 + x1; double dif1 = x0 - x1;
                x0 = inp[b + 16 * jump];
                x1 = inp[b + 48 * jump];
                // dif2 and dif4 are taken as later minus earlier, so they enter the imaginary
                // parts with the sign of the forward transform.
                double sum2 = x0 + x1; double dif2 = x1 - x0;
                double sumA = sum1 + sum2;
                s2r[row] = sum1 - sum2;
                x0 = inp[b + 8 * jump];
                x1 = inp[b + 40 * jump];
                double sum3 = x0 + x1; double dif3 = x0 - x1;
                x0 = inp[b + 24 * jump];
                x1 = inp[b + 56 * jump];
                double sum4 = x0 + x1; double dif4 = x1 - x0;
                double sumB = sum3 + sum4;
                s2i[row] = sum4 - sum3;
                // Bin 0 of the row is the sum of all eight samples; bin 4 alternates signs.
                s0[row] = sumA + sumB;
                s4[row] = sumA - sumB;
                double t1 = k707 * dif3; double t2 = k707 * dif4;
                double tp = t1 + t2; double tm = t2 - t1;
                s1r[row] = dif1 + tp; s1i[row] = dif2 + tm;
                s3r[row] = dif1 - tp; s3i[row] = tm - dif2;
            }

            // bins 0, 8, 16, 24, 32, 40, 48, 56
            double e0 = s0[0] + s0[4]; double e1 = s0[0] - s0[4];
            double e2 = s0[2] + s0[6]; double e3 = s0[6] - s0[2];
            double evenSum = e0 + e2; double evenDif = e0 - e2;
            double o0 = s0[1] + s0[5]; double o1 = s0[1] - s0[5];
            double o2 = s0[3] + s0[7]; double o3 = s0[7] - s0[3];
            double oddSum = o0 + o2;
            // Bin 16's imaginary part goes to slot 64 − 16.
            reoutput[reoutput_begin + 48] = o2 - o0;
            reoutput[reoutput_begin] = evenSum + oddSum;
            reoutput[reoutput_begin + 32] = evenSum - oddSum;
            // The odd-row differences are rotated by the 1/sqrt(2) factor before forming bins 8
            // and 24.
            double w1 = k707 * o1; double w2 = k707 * o3;
            double wp = w1 + w2; double wm = w2 - w1;
            reoutput[reoutput_begin + 8] = e1 + wp;
            reoutput[reoutput_begin + 56] = e3 + wm;
            reoutput[reoutput_begin + 24] = e1 - wp;
            reoutput[reoutput_begin + 40] = wm - e3;
            reoutput[reoutput_begin + 16] = evenDif;

            // re/im and mr/mi are reused by every bin group. Each group overwrites the entries it
            // reads, and mr/mi are only set and read at odd indices.
            double[] re = new double[8]; double[] im = new double[8];
            double[] mr = new double[8]; double[] mi = new double[8];

            // bins 1 and 7
            re[0] = s1r[0]; im[0] = s1i[0];
            re[1] = k995 * s1r[1] + k098 * s1i[1]; im[1] = k995 * s1i[1] - k098 * s1r[1];
            re[2] = k980 * s1r[2] + k195 * s1i[2]; im[2] = k980 * s1i[2] - k195 * s1r[2];
            re[3] = k956 * s1r[3] + k290 * s1i[3]; im[3] = k956 * s1i[3] - k290 * s1r[3];
            re[4] = k923 * s1r[4] + k382 * s1i[4]; im[4] = k923 * s1i[4] - k382 * s1r[4];
            re[5] = k881 * s1r[5] + k471 * s1i[5]; im[5] = k881 * s1i[5] - k471 * s1r[5];
            re[6] = k831 * s1r[6] + k555 * s1i[6]; im[6] = k831 * s1i[6] - k555 * s1r[6];
            re[7] = k773 * s1r[7] + k634 * s1i[7]; im[7] = k773 * s1i[7] - k634 * s1r[7];
            // Only odd rows get mirror factors, because WriteBinPair derives the mirror bin's
            // even-row part from the same even butterfly.
            mr[1] = k773 * s1r[1] - k634 * s1i[1]; mi[1] = -k773 * s1i[1] - k634 * s1r[1];
            mr[3] = -k471 * s1r[3] - k881 * s1i[3]; mi[3] = k471 * s1i[3] - k881 * s1r[3];
            mr[5] = -k956 * s1r[5] + k290 * s1i[5]; mi[5] = k956 * s1i[5] + k290 * s1r[5];
            mr[7] = k098 * s1r[7] + k995 * s1i[7]; mi[7] = -k098 * s1i[7] + k995 * s1r[7];
            WriteBinPair(ref reoutput, reoutput_begin, 1, re, im, mr, mi);

            // bins 2 and 6
            re[0] = s2r[0]; im[0] = s2i[0];
            re[1] = k980 * s2r[1] + k195 * s2i[1]; im[1] = k980 * s2i[1] - k195 * s2r[1];
            re[2] = k923 * s2r[2] + k382 * s2i[2]; im[2] = k923 * s2i[2] - k382 * s2r[2];
            re[3] = k831 * s2r[3] + k555 * s2i[3]; im[3] = k831 * s2i[3] - k555 * s2r[3];
            // Row 4 of bin 2 uses k707 for both parts, so it is written as one factor times a sum
            // or difference.
            re[4] = k707 * (s2r[4] + s2i[4]); im[4] = k707 * (s2i[4] - s2r[4]);
            re[5] = k555 * s2r[5] + k831 * s2i[5]; im[5] = k555 * s2i[5] - k831 * s2r[5];
            re[6] = k382 * s2r[6] + k923 * s2i[6]; im[6] = k382 * s2i[6] - k923 * s2r[6];
            re[7] = k195 * s2r[7] + k980 * s2i[7]; im[7] = k195 * s2i[7] - k980 * s2r[7];
            mr[1] = k831 * s2r[1] - k555 * s2i[1]; mi[1] = -k831 * s2i[1] - k555 * s2r[1];
            mr[3] = -k195 * s2r[3] - k980 * s2i[3]; mi[3] = k195 * s2i[3] - k980 * s2r[3];
            mr[5] = -k980 * s2r[5] - k195 * s2i[5]; mi[5] = k980 * s2i[5] - k195 * s2r[5];
            mr[7] = -k555 * s2r[7] + k831 * s2i[7]; mi[7] = k555 * s2i[7] + k831 * s2r[7];
            WriteBinPair(ref reoutput, reoutput_begin, 2, re, im, mr, mi);

            // bins 3 and 5
            re[0] = s3r[0]; im[0] = s3i[0];
            re[1] = k956 * s3r[1] + k290 * s3i[1]; im[1] = k956 * s3i[1] - k290 * s3r[1];
            re[2] = k831 * s3r[2] + k555 * s3i[2]; im[2] = k831 * s3i[2] - k555 * s3r[2];
            re[3] = k634 * s3r[3] + k773 * s3i[3]; im[3] = k634 * s3i[3] - k773 * s3r[3];
            re[4] = k382 * s3r[4] + k923 * s3i[4]; im[4] = k382 * s3i[4] - k923 * s3r[4];
            re[5] = k098 * s3r[5] + k995 * s3i[5]; im[5] = k098 * s3i[5] - k995 * s3r[5];
            re[6] = -k195 * s3r[6] + k980 * s3i[6]; im[6] = -k195 * s3i[6] - k980 * s3r[6];
            re[7] = -k471 * s3r[7] + k881 * s3i[7]; im[7] = -k471 * s3i[7] - k881 * s3r[7];
            mr[1] = k881 * s3r[1] - k471 * s3i[1]; mi[1] = -k881 * s3i[1] - k471 * s3r[1];
            mr[3] = k098 * s3r[3] - k995 * s3i[3]; mi[3] = -k098 * s3i[3] - k995 * s3r[3];
            mr[5] = -k773 * s3r[5] - k634 * s3i[5]; mi[5] = k773 * s3i[5] - k634 * s3r[5];
            mr[7] = -k956 * s3r[7] + k290 * s3i[7]; mi[7] = k956 * s3i[7] + k290 * s3r[7];
            WriteBinPair(ref reoutput, reoutput_begin, 3, re, im, mr, mi);

            // bin 4
            double c2 = k707 * s4[2];
            double c6 = -k707 * s4[6];
            double evenR = c2 + c6;
            double evenI = -c2 + c6;
            double q0r = s4[0] + evenR;
            double q0i = -s4[4] + evenI;
            double q2r = s4[0] - evenR;
            double q2i = -s4[4] - evenI;
            re[1] = k923 * s4[1]; im[1] = -k382 * s4[1];
            re[3] = k382 * s4[3]; im[3] = -k923 * s4[3];
            re[5] = -k382 * s4[5]; im[5] = -k923 * s4[5];
            re[7] = -k923 * s4[7]; im[7] = -k382 * s4[7];
            double[] odd4 = Butterfly4(re, im, 1);
            // Fills the real slots 4, 12, 20, 28 and the imaginary slots 60, 52, 44, 36.
            reoutput[reoutput_begin + 4] = q0r + odd4[0];
            reoutput[reoutput_begin + 60] = q0i + odd4[1];
            double u = k707 * (odd4[4] + odd4[5]);
            double v = k707 * (odd4[5] - odd4[4]);
            reoutput[reoutput_begin + 12] = q2r + u;
            reoutput[reoutput_begin + 52] = -q2i + v;
            reoutput[reoutput_begin + 20] = q2r + odd4[3];
            reoutput[reoutput_begin + 44] = q2i - odd4[2];
            u = k707 * (odd4[6] + odd4[7]);
            v = k707 * (odd4[7] - odd4[6]);
            reoutput[reoutput_begin + 28] = q0r + v;
            reoutput[reoutput_begin + 36] = -q0i - u;
        }

        // 4-point butterfly over the rows first, first + 2, first + 4 and first + 6
        private static double[] Butterfly4(double[] re, double[] im, int first)
        {
            // With d1 = row first − row first + 4 and d2 = row first + 2 − row first + 6, the
            // result holds (re, im) pairs of a 4-point forward transform in the order output 0,
            // output 2, output 1 (d1 − i·d2), output 3 (d1 + i·d2).
            double sumR1 = re[first] + re[first + 4];
            double sumI1 = im[first] + im[first + 4];
            double difR1 = re[first] - re[first + 4];
            double difI1 = im[first] - im[first + 4];
            double sumR2 = re[first + 2] + re[first + 6];
            double sumI2 = im[first + 2] + im[first + 6];
            double difR2 = re[first + 2] - re[first + 6];
            double difI2 = im[first + 2] - im[first + 6];
            return new double[] {
                sumR1 + sumR2, sumI1 + sumI2,
                sumR1 - sumR2, sumI1 - sumI2,
                difR1 + difI2, difI1 - difR2,
                difR1 - difI2, difI1 + difR2 };
        }

        // writes the outputs of a bin and its mirror bin (8 - bin)
        private static void WriteBinPair(ref double[] reoutput, int reoutput_begin, int bin, double[] re, double[] im, double[] mirrorRe, double[] mirrorIm)
        {
            // One even-row butterfly serves both bins. The mirror outputs reuse its pairs in
            // reverse order with negated imaginary parts, so mirrorRe/mirrorIm only need odd-row
            // entries.
            double[] even = Butterfly4(re, im, 0);
            double[] odd = Butterfly4(re, im, 1);
            double[] mirror = Butterfly4(mirrorRe, mirrorIm, 1);
            // Example bin = 1: real slots 1, 9, 17, 25 and imaginary 63, 55, 47, 39; the mirror m
            // = 7 fills real 7, 15, 23, 31 and imaginary 57, 49, 41, 33.
            int m = 8 - bin;
            int o = reoutput_begin;

            reoutput[o + bin] = even[0] + odd[0];
            reoutput[o + 64 - bin] = even[1] + odd[1];
            // Multiplies the odd rows' output 1 by k707·(1 − i) before adding it to the even part.
            double u = k707 * (odd[4] + odd[5]);
            double v = k707 * (odd[5] - odd[4]);
            reoutput[o + bin + 8] = even[4] + u;
            reoutput[o + 56 - bin] = even[5] + v;
            // The odd rows' output 2 is multiplied by −i, which swaps its parts and negates one.
            reoutput[o + bin + 16] = even[2] + odd[3];
            reoutput[o + 48 - bin] = even[3] - odd[2];
            u = k707 * (odd[6] + odd[7]);
            v = k707 * (odd[7] - odd[6]);
            reoutput[o + bin + 24] = even[6] + v;
            reoutput[o + 40 - bin] = even[7] - u;

            reoutput[o + m] = even[6] + mirror[0];
            reoutput[o + 64 - m] = -even[7] + mirror[1];
            u = k707 * (mirror[4] + mirror[5]);
            v = k707 * (mirror[5] - mirror[4]);
            reoutput[o + m + 8] = even[2] + u;
            reoutput[o + 56 - m] = -even[3] + v;
            reoutput[o + m + 16] = even[4] + mirror[3];
            reoutput[o + 48 - m] = -even[5] - mirror[2];
            u = k707 * (mirror[6] + mirror[7]);
            v = k707 * (mirror[7] - mirror[6]);
            reoutput[o + m + 24] = even[0] + v;
            reoutput[o + 40 - m] = -even[1] - u;
        }
        #endregion
        /// <summary>
        /// Replaced by a new dictionary on each GetFFT call, so a dictionary already handed to
        /// Harmonics is not changed by later calls.
        /// </summary>
        static Dictionary<double, double> m_FFT_Result = new Dictionary<double, double>();
        /// <summary>
        /// Maps offset i onto a window that ends just before startIdx, wrapping negative positions
        /// into the end of the buffer. Example: startIdx 0, input_size 100, i 10, m_BufferSize 1000
        /// gives idx −90 and returns 910.
        /// </summary>
        private static int ConvertIdx(int i, int startIdx, int input_size)
        {
            // if out of bounds, get data from the previous part of the buffer
            int idx = startIdx - input_size + i;
            int k;
            if (idx < 0)
            {
                k = m_BufferSize + idx;
            }
            else
            {
                k = idx;
            }
            return k;
        }
        /// <summary>
        /// Resamples input_size samples starting at StartIdx onto FFT_SIZE evenly spaced points.
        /// The first and last outputs are the window's end samples, and the rest come from the
        /// chosen mode.
        /// </summary>
        private static void Interpolate(INTERP_TYPES INTERP_TYPE, int StartIdx, int input_size, in double[] original_sample, out double[] interpolated_sample)
        {
            interpolated_sample = new double[FFT_SIZE];
            // When the window's last index is outside the array, the freshly allocated all-zero
            // window is returned.
            if (StartIdx + input_size - 1 < 0 || original_sample.Length <= StartIdx + input_size - 1)
            {
                return;
            }
            interpolated_sample[0] = original_sample[StartIdx];
            interpolated_sample[FFT_SIZE - 1] = original_sample[StartIdx + input_size - 1];

            // simple interpolation of the original input_size samples to FFT_SIZE
            double interp_const = (double)(input_size - 1) / (FFT_SIZE - 1);
            double x;
            int x_prev;
            int x_next;

            switch (INTERP_TYPE)
            {
                case INTERP_TYPES.INTERP_LINEAR:
                    for (int i = 1; i < FFT_SIZE - 1; i++)
                    {
                        // The linear mode reads through ConvertIdx, so positions count from
                        // StartIdx − input_size with wrap-around, not from StartIdx.
                        x = i * interp_const;
                        x_prev = (int)x;
                        if ((x - (x_prev % 1)) == 0) // if we get an integer, just make it from original_sample
                        {
                            interpolated_sample[i] = original_sample[ConvertIdx(x_prev, StartIdx, input_size)];
                        }
                        else // otherwise do linear interpolation
                        {
                            x_next = x_prev + 1;
                            double original_prev = original_sample[ConvertIdx(x_prev, StartIdx, input_size)]; // y_prev
                            double original_next = original_sample[ConvertIdx(x_next, StartIdx, input_size)]; // y_next
                            // x_next − x_prev is always 1, so this is previous value plus slope
                            // times the fractional part of x.
                            interpolated_sample[i] = ((original_next - original_prev) / (x_next - x_prev) * (x - x_prev) + original_prev);
                        }
                    }
                    break;

                case INTERP_TYPES.INTERP_PARABOLIC:
                    for (int i = 1; i < FFT_SIZE - 1; i++)
                    {
                        // The parabolic mode reads original_sample[StartIdx + index] directly,
                        // fitting a parabola through the samples at floor(x) and the next two
                        // indices.
                        x = i * interp_const;
                        int x1_idx = (int)x;      // low index
                        int x2_idx = x1_idx + 1;  // middle index
                        int x3_idx = x1_idx + 2;  // high index

                        // An index past the window is reset to 0. Example: input_size 480, i 510
                        // gives x ≈ 478.06, so the points are 478, 479 and 0.
                        if (x1_idx >= input_size)
                        {
                            x1_idx = 0;
                        }
                        if (x2_idx >= input_size)
                        {
                            x2_idx = 0;
                        }
                        if (x3_idx >= input_size)
                        {
                            x3_idx = 0;
                        }
                        double x1 = original_sample[StartIdx + x1_idx];
                        double x2 = original_sample[StartIdx + x2_idx];
                        double x3 = original_sample[StartIdx + x3_idx];
                        // These lines solve y = a·x² + b·x + c through the three points:
                        // interp_slope is a, interp_y_intercept is b, interp_c is c. For indices
                        // 0, 1, 2 this gives a = (y0 − 2·y1 + y2)/2.
                        double interp_denom = 1.0 / (x2_idx - x3_idx);
                        double interp_slope = interp_denom * ((x1 - x2) / (x1_idx - x2_idx) - (x1 - x3) / (x1_idx - x3_idx));
                        double interp_y_intercept = (double)(x1 - x2) / (x1_idx - x2_idx) - interp_slope * (x1_idx + x2_idx);
                        double interp_c = (double)x1 - interp_slope * (x1_idx * x1_idx) - interp_y_intercept * (x1_idx);
                        // The parabola is evaluated at the fractional position x on the same index
                        // scale as the three points.
                        interpolated_sample[i] = (double)interp_slope * (x * x) + interp_y_intercept * (x) + interp_c;
                    }
                    break;
            }
        }

        /// <summary>
        /// For each of the first m_NumOfResults bins, takes the real part at idx and the imaginary
        /// part at FFT_SIZE − idx, and adds the RMS amplitude into FFT_result. Repeated calls
        /// therefore sum over windows.
        /// </summary>
        private static void GetAmpFreq(ref double[] FFT_result, in double[] FFT_output, double base_freq)
        {
            int idx;
            double real;
            double imag;
            double ampl;

            for (idx = 0; idx < m_NumOfResults; idx++)
            {
                real = (FFT_output[idx]);
                // Bins 0 and FFT_SIZE/2 have no imaginary slot in the halfcomplex layout;
                // FFT_SIZE/2 is not reached with 51 results.
                if(idx == 0 || idx == FFT_SIZE / 2)
                {
                    imag = 0;
                }
                else
                {
                    imag = (FFT_output[FFT_SIZE - idx]);
                }

                ampl = Math.Sqrt(real * real + imag * imag);
                // A sinusoid of amplitude A aligned with a bin gives magnitude A·FFT_SIZE/2. So
                // 2·ampl/FFT_SIZE recovers A, and dividing by sqrt(2) gives its RMS, about
                // 0.707·A.
                var normed_ampl = 2 * (ampl) / FFT_SIZE;
                FFT_result[idx] += (normed_ampl / Math.Sqrt(2));
            }
        }
        /// <summary>
        /// Chooses the voltage or current samples for Harmonics.m_ChanNdx and transforms num_feed
        /// one-period windows. It stores each bin's average amplitude, keyed by bin index ×
        /// fundamental frequency, in the matching Harmonics result slot. Each window spans one
        /// period, so bin k is the k-th harmonic.
        /// </summary>
        public static void GetFFT(ref WaveformData Waveforms, ref HarmonicsData Harmonics,
            int WaveformSamples, int Decimation)
        {
            try
            {// Function args:
                // Capturing: channel, decimation, n_samples
                // Required: buffer
                // Output: harmonics data for that channel

                List<double> Waveform;
                int ChanNdx = Harmonics.m_ChanNdx;
                double Freq;
                Waveform = (Harmonics.m_IorV == IORV.V) ? 
                    Waveforms.m_V[ChanNdx] : Waveforms.m_I[ChanNdx];
                Freq = (Harmonics.m_IorV == IORV.V) ?
                    g.m_Pmm.m_VVectors[ChanNdx].m_Freq : g.m_Pmm.m_IVectors[ChanNdx].m_Freq;
                Freq = Harmonics.m_Frequency; // Base freq passed in from caller

                // Number of whole periods in the capture. Example: WaveformSamples·Decimation =
                // 2880 and Freq = 60 give 2880 / 480 = 6 windows.
                int pgap = (int)(WaveformSamples * Decimation / (28800 / Freq));

                m_BufferTimeInS = WaveformSamples * Decimation / 28800.0;
                m_NumOfResults = 51;

                m_BufferSize = Waveform.Count;

                // Truncated samples per period. Continuing the example with 1000 samples: duration
                // 2880/28800 = 0.1, so 1000 / 0.1 / 60 = 166.67 gives 166.
                int samples_per_period = (int)(m_BufferSize / m_BufferTimeInS / Freq);

                int num_feed = pgap;

                // feed f - do n times
                double[] FFT_Input;
                // FFT512 writes slots 0 to 511 from offset 0.
                double[] FFT_Output = new double[FFT_SIZE + 1];
                // Running sum of each harmonic's amplitude over all windows; it is divided by
                // num_feed below.
                double[] buffer = new double[m_NumOfResults];

                for (int i=0; i< num_feed; i++)
                {
                    // Window i starts at samples_per_period·i, so the windows are back to back
                    // with no overlap.
                    Interpolate(INTERP_TYPES.INTERP_PARABOLIC, samples_per_period * i, samples_per_period, Waveform.ToArray(), out FFT_Input);
                    FFT512(1, FFT_Input, ref FFT_Output, 0, 0);
                    GetAmpFreq(ref buffer, FFT_Output, Freq);
                }

                m_FFT_Result = new Dictionary<double, double>();
                //Not fool proof, but we will average the result.
                m_FFT_Result.Clear();
                // With a nonzero Freq every key i·Freq is distinct, so each entry is added as
                // buffer[i]/num_feed. If num_feed is 0 the feed loop never ran and each value is
                // 0/0, which is NaN for doubles.
                for (int i = 0; i < m_NumOfResults; i++)
                {
                    if(m_FFT_Result.ContainsKey(i * Freq))
                    {
                        m_FFT_Result[i * Freq] = buffer[i];
                    }
                    else
                    {
                        m_FFT_Result.Add(i * Freq, buffer[i] / num_feed);
                    }
                }
                // The result goes to the voltage or current dictionary for this channel, replacing
                // any earlier entry.
                if (Harmonics.m_IorV == IORV.V)
                {
                    Harmonics.m_V_FFT_Results[ChanNdx] = m_FFT_Result;
                }
                else
                {
                    Harmonics.m_I_FFT_Results[ChanNdx] = m_FFT_Result;
                }
            }
            catch(Exception e)
            {
                // Any exception, such as a channel index outside the waveform lists, is logged and
                // not rethrown; the Harmonics result slot is then left as it was.
                PmmDriverLogger.LogError("FFT:GetFFT(): Encountered error while getting FFT.", e);
            }
            
              

        }

        /// <summary>
        /// Reads a fixed text file one line at a time into a local list of doubles.
        /// </summary>
        public static void FakeWaveFormTest()
        {

            string FileName = @"C:\vault\Sample\PMM2b\pmm2_test\PmmDriver\wave.txt";
            List<double> buf = new List<double>();
            using (StreamReader streamReader = File.OpenText(FileName))
            {
                string orgline = "";
                while ((orgline = streamReader.ReadLine()) != null)  
                {
                    buf.Add(Convert.ToDouble(orgline));
                }
            }
        }
    }
}
