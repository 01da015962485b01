<?xml version="1.0" encoding="utf-8"?>
<!-- One MOD_PAR/CALIBRATION_METHOD of the generic A2L XML into its calibration handles: each CALIBRATION_HANDLE
     lists <handle> <original address> <size>, a non-moveable one then its <emulated address> (a moveable one without
     it is left unplaced, 0xFFFFFFFF, for the tool to place: dynamic usage, else fixed). Non-moveable methods give
     CALIBRATION_HANDLES_NON_MOVEABLE. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/CALIBRATION_METHOD">
    <xsl:variable name="root">
      <xsl:choose>
        <xsl:when test="Method/SubElement = 'FixedSizeNonMoveableEmuRAM'">CALIBRATION_HANDLES_NON_MOVEABLE</xsl:when>
        <xsl:otherwise>CALIBRATION_HANDLES</xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:element name="{$root}">
      <xsl:for-each select="CALIBRATION_HANDLE">
        <CALIBRATION_HANDLE>
          <HANDLE><xsl:value-of select="Handle/SubElement[1]"/></HANDLE>
          <ORIGINAL_ADDRESS><xsl:value-of select="Handle/SubElement[2]"/></ORIGINAL_ADDRESS>
          <SIZE><xsl:value-of select="Handle/SubElement[3]"/></SIZE>
          <EMULATED_ADDRESS>
            <xsl:choose>
              <xsl:when test="Handle/SubElement[4]"><xsl:value-of select="Handle/SubElement[4]"/></xsl:when>
              <xsl:otherwise>4294967295</xsl:otherwise>
            </xsl:choose>
          </EMULATED_ADDRESS>
          <USAGE>
            <xsl:choose>
              <xsl:when test="Handle/SubElement[4]">FIXED</xsl:when>
              <xsl:otherwise>DYNAMIC</xsl:otherwise>
            </xsl:choose>
          </USAGE>
        </CALIBRATION_HANDLE>
      </xsl:for-each>
    </xsl:element>
  </xsl:template>
</xsl:stylesheet>
